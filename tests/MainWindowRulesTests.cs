using System.Linq;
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

      Assert.IsFalse(mainWindow.MoveWorkbook(wbTop, wbSub));
      CollectionAssert.AreEqual(new[] {wbTop}, wbSub.Targets.ToArray());
    }
  }
}
