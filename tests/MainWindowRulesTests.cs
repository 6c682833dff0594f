/*
 * Exercises presenter rules: the Lite cap on workbook count, refusing a move under a descendant,
 * and a single report for a deleted workbook after the app is reopened. Each test first stubs
 * GetNewWorkbookPath so that AddWorkbook gets its path from the mocked view.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Moq;
using NUnit.Framework;

namespace MergeXLLib.UI
{
  public partial class MainWindowTests
  {
    [Test]
    public void AddExistingFilesPastLiteMaxRefused()
    {
      mockView.Setup(v => v.GetNewWorkbookPath()).Returns("C:/top.xls");
      mainWindow.SelectWorkbook(mainWindow.AddWorkbook(true, true));
      mockView.Setup(v => v.MakeExistingPathsRelative()).Returns(false);

      // With the top workbook, one more than the Lite version holds.
      var added = mainWindow.AddExistingFiles(Enumerable.Range(0, Application.LiteWorkbookMax).Select(i => string.Format("C:/{0}.xls", i)));

      // The batch is refused as a whole: none of the files is added, so only the top workbook
      // remains.
      CollectionAssert.IsEmpty(added);
      Assert.AreEqual(1, Cube.App.Workbooks.Count());
      VerifyError();
    }

    [Test]
    public void MoveUnderDescendantRefused()
    {
      mockView.Setup(v => v.GetNewWorkbookPath()).Returns("C:/top.xls");
      var wbTop = mainWindow.AddWorkbook(true, true);
      mainWindow.SelectWorkbook(wbTop);
      var wbSub = mainWindow.AddWorkbook(true);

      // wbSub already targets wbTop, so making wbTop a child of wbSub would form a cycle; the move
      // fails and the link is unchanged.
      Assert.IsFalse(mainWindow.MoveWorkbook(wbTop, wbSub));
      CollectionAssert.AreEqual(new[] {wbTop}, wbSub.Targets.ToArray());
    }

    /// <summary>
    /// Opening the application again resets the watchers, so a workbook file that goes away is
    /// reported once, not once for each time it was watched.
    /// </summary>
    [Test]
    public void ReopenedAppReportsFileChangeOnce()
    {
      var folder = Directory.CreateDirectory(Path.Combine(Tests.TestRoot, "monitor")).FullName;
      var wbPath = Path.Combine(folder, "top.xls");
      File.WriteAllText(wbPath, "");
      mockView.Setup(v => v.GetNewWorkbookPath()).Returns(wbPath);
      mainWindow.AddWorkbook(true, true);
      var appPath = Path.Combine(folder, "monitor." + Application.AppExtension);
      mockView.Setup(v => v.GetAppFilePath(It.IsAny<string>(), out appPath)).Returns(true);
      mainWindow.SaveApp();

      mainWindow.OpenApp(appPath);
      File.Delete(wbPath);
      // Gives the file watcher time to raise its event before the InvokeOnThread calls are
      // counted.
      Thread.Sleep(2000);

      mockView.Verify(v => v.InvokeOnThread(It.IsAny<System.Action>()), Times.Once());
      mainWindow.NewApp();
    }
  }
}
