/*
 * Shared enums for the application edition, verification error kinds, how existing data is treated
 * before input, blueprint cell roles and cross-section grouping, plus a progress callback and a
 * contract for writing workbooks from a template.
 */
using System.Collections.Generic;

using SpreadsheetGear;

namespace MergeXLLib
{
	public enum ApplicationVersion
	{
		Full,
		Lite
	}

	public enum VerifyErrorType
	{
		CellContentsWrong,
		FormulaMissing,
		FormulaWrong,
		NonNumericData,
		WorksheetMissing,
		WorkbookMissing
	}

	public enum IFFBeforeInputAction
	{
		ClearMappedData,
		ClearAllData,
		AddToExistingData
	}

	public enum BlueprintCell
	{
		Clear,
		Data,
		RowName,
		ColumnName,
		Local
	}

	public enum CrossSectionGrouping
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 is not a named member.
		/// </summary>
		AccountRow = 1,
		AccountFile,
		PeriodColumn,
		PeriodFile
	}

	public interface IProgress<T>
	{
		void Report(T value);
	}

	public interface IWorkbookWriter
	{
		void WriteWithTemplate(string templateWorkbookPath, IEnumerable<IWorksheet> inputSheets, string outputWorkbookPath, bool addToExisting = false, IDictionary<IWorksheet, IEnumerable<Cell>> cellsToClear = null);
	}
}
