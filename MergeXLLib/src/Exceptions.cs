using System;

namespace MergeXLLib
{
	/// <summary>
	/// The application file was made by another version of the program.
	/// </summary>
	public class WrongApplicationKindException : Exception
	{
		public WrongApplicationKindException()
			: base(string.Format("This application file was made by the Full version and can't be opened by {0} Lite.", Application.AppName))
		{
		}
	}

	public class WorkbookNotWritableException : Exception
	{
		public string WorkbookPath { get; private set; }

		public WorkbookNotWritableException(string workbookPath, Exception innerException)
			: base(string.Format("Workbook is not writable: {0}", workbookPath), innerException)
		{
			WorkbookPath = workbookPath;
		}
	}
}
