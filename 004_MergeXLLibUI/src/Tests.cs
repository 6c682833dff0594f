using System.IO;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using NUnit.Framework;

namespace MergeXLLib.UI
{
  /// <summary>
  /// NUnit runs this SetUp once, before any fixture in the namespace, so logging is ready for every
  /// test.
  /// </summary>
  [SetUpFixture]
  public class Tests
  {
    /// <summary>
    /// Root folder for the unit tests.
    /// </summary>
    public static string TestRoot = "C:/Users/Renvevik/Projects/New/ExcelCube";

    /// <summary>
    /// Set up logging now.
    /// </summary>
    [SetUp]
    public void SetupAll()
    {
      // Set up logging.
      var config = new LoggingConfiguration();
      var target = new FileTarget
      {
        FileName = Path.Combine(TestRoot, "log/test.log"),
        Layout = new SimpleLayout("[${level}] ${message}")
      };
      // Each run starts with a fresh log file instead of appending to the last one.
      target.DeleteOldFileOnStartup = true;

      config.AddTarget("console", target);
      // Trace and above from every logger, so the tests' Trace calls reach the file.
      config.LoggingRules.Add(new LoggingRule("*", LogLevel.Trace, target));
      LogManager.Configuration = config;
      LogManager.EnableLogging();
    }
  }
}
