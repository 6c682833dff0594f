using System;

namespace MergeXLLib
{
	/// <summary>
	/// Describes an error found when verifying a workbook against a blueprint
	/// </summary>
	public class VerifyError
	{
		#region Properties

		/// <summary>
		/// Type of error
		/// </summary>
		public VerifyErrorType ErrorType { get; set; }

		/// <summary>
		/// Identifies the sheet in which the error occurred
		/// </summary>
		public string SheetName { get; set; }

		/// <summary>
		/// Identifies the column in which the error occurred
		/// </summary>
		public int Column { get; set; }

		/// <summary>
		/// Identifies the row in which the error occurred
		/// </summary>
		public int Row { get; set; }

		/// <summary>
		/// The content the blueprint expected
		/// </summary>
		public object Expected { get; set; }

		/// <summary>
		/// The content actually found
		/// </summary>
		public object Actual { get; set; }

		#endregion 

		#region Constructors

		/// <summary>
		/// Empty constructor
		/// </summary>
		public VerifyError()
		{
			
		}

		/// <summary>
		/// Constructor for creating an error with everything specified
		/// </summary>
		/// <param name="errorType">Type of verification error</param>
		/// <param name="sheetName">Sheet name where the error occurred</param>
		/// <param name="column">Column (1-based)</param>
		/// <param name="row">Row (1-based)</param>
		/// <param name="expected">The content the blueprint expected</param>
		/// <param name="actual">The content actually found</param>
		public VerifyError(VerifyErrorType errorType, string sheetName, int column, int row, object expected, object actual)
		{
			ErrorType = errorType;
			SheetName = sheetName;
			Column = column;
			Row = row;
			Expected = expected;
			Actual = actual;
		}

		/// <summary>
		/// Constructor for creating an error for missing cell formulas or data
		/// </summary>
		/// <param name="errorType">Type of verification error</param>
		/// <param name="sheetName">Sheet name where the error occurred</param>
		/// <param name="column">Column (1-based)</param>
		/// <param name="row">Row (1-based)</param>
		/// <param name="actual">The content actually found</param>
		public VerifyError(VerifyErrorType errorType, string sheetName, int column, int row, object actual)
		{
			// Expected stays null here, because missing or non-numeric data has no expected value
			// to report.
			ErrorType = errorType;
			SheetName = sheetName;
			Column = column;
			Row = row;
			Actual = actual;
		}

		/// <summary>
		/// Constructor for creating a workbook-level error
		/// </summary>
		/// <param name="errorType">Type of verification error</param>
		public VerifyError(VerifyErrorType errorType)
		{
			// Column and Row keep their default of 0, so ToString still passes them to
			// Cell.ToExcelName though the message does not use the result.
			ErrorType = errorType;
		}

		/// <summary>
		/// Constructor for creating a sheet-level error
		/// </summary>
		/// <param name="errorType">Type of verification error</param>
		/// <param name="sheetName">Sheet name where the error occurred</param>
		public VerifyError(VerifyErrorType errorType, string sheetName)
		{
			ErrorType = errorType;
			SheetName = sheetName;
		}

		#endregion 

		#region Public methods

		/// <summary>
		/// Creates a human-readable representation of the error
		/// </summary>
		/// <returns>Description of the error</returns>
		public override string ToString()
		{
			// The cell name is computed for every error type, including sheet- and workbook-level
			// errors whose coordinates are 0.
			var cell = Cell.ToExcelName(Column, Row);

			switch (ErrorType)
			{
				case VerifyErrorType.CellContentsWrong:
					return string.Format("Contents of cell do not match at {0} in sheet {1} (expected {2}, but is {3})", cell, SheetName, Expected, Actual);
				case VerifyErrorType.FormulaMissing:
					return string.Format("Missing formula at {0} in sheet {1} (expected {2}, found {3})", cell, SheetName, Expected, Actual);
				case VerifyErrorType.FormulaWrong:
					return string.Format("Formula mismatch at {0} in sheet {1} (expected {2}, found {3})", cell, SheetName, Expected, Actual);
				case VerifyErrorType.NonNumericData:
					return string.Format("Non-numeric value for data cell at {0} in sheet {1} (found {2})", cell, SheetName, Actual);
				case VerifyErrorType.WorksheetMissing:
					return string.Format("Missing worksheet {0}", SheetName);
				case VerifyErrorType.WorkbookMissing:
					return "Workbook missing";
			}

			// Reached for any error type without a case above, since the switch has no default.
			return "Unknown error type";
		}

		#endregion
	}
}
