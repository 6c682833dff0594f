/*
 * Runs once around all tests in the namespace. Before them it sends every NLog level to a log file
 * under TestRoot, cleared at startup. It also creates one COM Excel instance, shared through the
 * static ExcelApp. Afterwards it quits that instance and releases its COM reference.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using NUnit.Framework;

namespace MergeXLLib.Excel
{
	[SetUpFixture]
	public class Tests
	{
		public static string TestRoot = UI.Tests.TestRoot;
		public static Microsoft.Office.Interop.Excel.Application ExcelApp;
		[OneTimeSetUp]
		public void SetupAll()
		{
			var config = new LoggingConfiguration();
			var fileTarget = new FileTarget();
			fileTarget.FileName = Path.Combine(TestRoot, "log/test.log");
			fileTarget.Layout = new SimpleLayout("[${level}] ${message}");
			fileTarget.DeleteOldFileOnStartup = true;
			config.AddTarget("file", fileTarget);
			config.LoggingRules.Add(new LoggingRule("*", LogLevel.Trace, fileTarget));
			LogManager.Configuration = config;
			LogManager.EnableLogging();
			// Creates the COM object from a fixed CLSID and casts it to the Excel interop
			// Application.
			ExcelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(
				Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
		}
		[OneTimeTearDown]
		public void TearDownAll()
		{
			ExcelApp.Quit();
			// Quit alone leaves the runtime callable wrapper holding the process; the final
			// release drops all its references.
			Marshal.FinalReleaseComObject(ExcelApp);
			ExcelApp = null;
		}
	}
}
