using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using NLog;

namespace MergeXLLib.UI
{
	/// <summary>Application plugin for macro maintenance</summary>
	public interface IMacroMaintenanceWindow
	{
		/// <summary>Gets the macro name.</summary>
		string MacroName { get; }
		/// <summary>Gets or sets the excel app.</summary>
		Microsoft.Office.Interop.Excel.Application ExcelApp { get; set; }
		/// <summary>Opens the template workbook in Excel.</summary>
		void EditTemplateWorkbook ();
		/// <summary>
		/// Restores the template workbook from new book in old format,
		/// then create macro (if maintMacroName is non-empty)
		/// and run it on all workbooks in the app.
		/// </summary>
		void MacroMaintenance();
		/// <summary>
		/// Sets a flag indicating the maintenance should be stopped.
		/// </summary>
		void CancelMacroMaintenance();
	}
	/// <summary>The macro maintenance window view.</summary>
	public interface IMacroMaintenanceWindowView : IDisplayErrorView
	{
		/// <summary>Begins maintenance.</summary>
		void BeginMaintenance(out Action<object> progressAction, int numWorkbooks);
		/// <summary>Ends maintenance.</summary>
		void EndMaintenance(bool wasCancelled);
	}
}
