using System;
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
    /// Root folder for the unit tests: a copy, in a temporary folder, of the test data that the
    /// build puts beside the test assembly, so tests that write leave the originals as they are.
    /// </summary>
    public static string TestRoot = CopyTestData();

    private static string CopyTestData()
    {
      var source = Path.GetDirectoryName(typeof(Tests).Assembly.Location);
      var root = Path.Combine(Path.GetTempPath(), "MergeXLTests-" + Guid.NewGuid().ToString("N"));
      foreach (var file in Directory.GetFiles(Path.Combine(source, "share"), "*", SearchOption.AllDirectories))
      {
        var target = root + file.Substring(source.Length);
        Directory.CreateDirectory(Path.GetDirectoryName(target));
        File.Copy(file, target);
      }
      return root;
    }

    /// <summary>
    /// Set up logging now.
    /// </summary>
    [OneTimeSetUp]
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

      config.AddTarget("file", target);
      // Trace and above from every logger, so the tests' Trace calls reach the file.
      config.LoggingRules.Add(new LoggingRule("*", LogLevel.Trace, target));
      LogManager.Configuration = config;
      LogManager.EnableLogging();
    }
  }
}
