using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Interop = Microsoft.Office.Interop.Excel;

namespace MergeXLLib
{
	/// <summary>
	/// Maintenance operations that drive Excel through its interop. Running a macro needs Excel's
	/// "Trust access to the VBA project object model" setting.
	/// </summary>
	public static partial class Maintenance
	{
		/// <summary>Opens the workbook and returns the name of its active sheet.</summary>
		public static string GetActiveSheet(Interop.Application excelApp, string workbookPath)
		{
			logger.Trace("GetActiveSheet");
			Interop.Workbook workbook = excelApp.Workbooks.Open(workbookPath.ToCanonicalPath());
			Interop.Worksheet sheet = workbook.ActiveSheet;
			string name = sheet.Name;
			workbook.Close(false);
			Marshal.FinalReleaseComObject(sheet);
			Marshal.FinalReleaseComObject(workbook);
			return name;
		}

		/// <summary>
		/// Adds the code as a module to the input workbook, runs the macro from the start sheet,
		/// removes the module again and saves the workbook to the output path.
		/// </summary>
		public static void RunMacro(Interop.Application excelApp, string macroName, string code, string inputPath, string startSheet, string outputPath)
		{
			logger.Trace("RunMacro");
			inputPath = inputPath.ToCanonicalPath();
			outputPath = outputPath.ToCanonicalPath();
			logger.Debug("Running macro {0} on {1}", macroName, inputPath);
			Interop.Workbook workbook = excelApp.Workbooks.Open(inputPath);
			// 1 is vbext_ct_StdModule.
			dynamic module = workbook.VBProject.VBComponents.Add(1);
			module.CodeModule.AddFromString(code);
			Interop.Worksheet sheet = workbook.Worksheets[startSheet];
			sheet.Activate();
			excelApp.Run(macroName);
			workbook.VBProject.VBComponents.Remove(module);
			// Saving in place goes through Save, as SaveAs would ask before replacing the file.
			if (string.Equals(inputPath, outputPath, StringComparison.OrdinalIgnoreCase)) {
				workbook.Save();
			} else {
				workbook.SaveAs(outputPath);
			}
			workbook.Close(false);
			Marshal.FinalReleaseComObject((object)module);
			Marshal.FinalReleaseComObject(sheet);
			Marshal.FinalReleaseComObject(workbook);
		}

		/// <summary>
		/// Reads the code of the macro workbook's standard modules and runs the macro on each
		/// workbook in place, reporting each path. Stops between workbooks when cancelled.
		/// </summary>
		public static void RunMacrosAndWrite(Interop.Application excelApp, string macroName, string macroWorkbookPath, string startSheet,
			IEnumerable<string> workbookPaths, CancellationToken token, IProgress<object> progress = null)
		{
			logger.Trace("RunMacrosAndWrite");
			Interop.Workbook macroWorkbook = excelApp.Workbooks.Open(macroWorkbookPath.ToCanonicalPath());
			var code = new StringBuilder();
			foreach (dynamic component in macroWorkbook.VBProject.VBComponents) {
				// 1 is vbext_ct_StdModule.
				if (component.Type == 1 && component.CodeModule.CountOfLines > 0) {
					code.AppendLine(component.CodeModule.Lines[1, component.CodeModule.CountOfLines]);
				}
			}
			macroWorkbook.Close(false);
			Marshal.FinalReleaseComObject(macroWorkbook);

			foreach (var workbookPath in workbookPaths) {
				if (token.IsCancellationRequested) {
					logger.Debug("Macro maintenance cancelled");
					return;
				}

				RunMacro(excelApp, macroName, code.ToString(), workbookPath, startSheet, workbookPath);

				if (progress != null)
					progress.Report(workbookPath);
			}
		}
	}
}
