/*
 * NUnit tests that drive MainWindow through a Moq mock of IMainWindowView, so the view's prompts
 * return scripted answers. Prompts include new workbook paths, delete confirmations and save
 * questions. Setup gives each test a fresh MainWindow and a fresh static Cube.App, which
 * MainWindow changes and the assertions read, so workbooks added in one test are not seen by the
 * next. Tests that merge assign the static Cube.Writer and call WaitForTasks after Merge before
 * reading workbook status. The Washington Group files come from the temporary TestRoot copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Moq;
using NLog;
using NUnit.Framework;

namespace MergeXLLib.UI
{
  [TestFixture]
  public partial class MainWindowTests
  {
    /// <summary>
    /// Held as IMainWindow, so the tests use only the surface shared with the GUI.
    /// </summary>
    private IMainWindow mainWindow;
    private Mock<IMainWindowView> mockView;
    private Mock<IWorkbookWriter> mockWriter;

    /// <summary>
    /// The base path that holds Washington Group files.
    /// </summary>
    public static string WashingtonGroupBasePath = Path.Combine(Tests.TestRoot, "share", "Washington Group Writable");

    /// <summary>
    /// The original application file for the Washington Group test.
    /// </summary>
    public static string WashingtonGroupAppPath =
      Path.Combine(WashingtonGroupBasePath, string.Format("Washington Group.{0}", Application.AppExtension));

    /// <summary>
    /// Logger.
    /// </summary>
    private Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Runs before every test in the fixture.
    /// </summary>
    [SetUp]
    public void Setup()
    {
      // Gives the test thread a SynchronizationContext so that SynchronizationContext.Current is
      // not null; the base class posts callbacks to the thread pool.
      SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
      // Replacing the static application here is what keeps tests from seeing each other's
      // workbooks.
      Cube.App = new Application();

      mockView = new Mock<IMainWindowView>();
      // Every view call MainWindow makes lands on the mock, so unconfigured calls return default
      // values.
      mainWindow = new MainWindow(mockView.Object);
      mockWriter = new Mock<IWorkbookWriter>();

      // Any save-changes prompt, for any name, is answered with DontSave unless a test sets it up
      // again.
      mockView.Setup(v => v.AskSaveChanges(It.IsAny<string>())).Returns(MainWindow.SaveChangesResponse.DontSave);
    }

    /// <summary>
    /// Adding and removing a workbook folder from the top level.
    /// </summary>
    [Test]
    public void AddRemoveTopLevelFolder()
    {
      // The mocked path prompt supplies the new workbook's file; "C:/top.xls" becomes the display
      // name "top.xls".
      mockView.Setup(v => v.GetNewWorkbookPath()).Returns("C:/top.xls");
      // The first argument sets isConsolidated and the second forceTopLevel, so this makes a
      // consolidated workbook at the top level.
      var wbVertex = mainWindow.AddWorkbook(true, true);

      // Verify the workbook was created.
      Assert.IsNotNull(wbVertex, "Returned workbook is null");
      Assert.IsTrue(wbVertex.IsConsolidated, "Workbook should be consolidated");
      Assert.AreEqual("top.xls", wbVertex.DisplayName, "Display name is wrong");
      // A lone workbook has no links; the sub-folder test shows that a child lists its parent in
      // Targets.
      CollectionAssert.IsEmpty(wbVertex.Targets, "Targets not empty");
      CollectionAssert.IsEmpty(wbVertex.Sources, "Sources not empty");

      CollectionAssert.AreEqual(Cube.App.TopLevelWorkbooks().ToArray(),
                                new[] {wbVertex},
                                "Application does not have top-level workbook");

      // Remove the workbook.
      mockView.Setup(v => v.ConfirmDelete(wbVertex, It.IsAny<bool>())).Returns(true);
      // RemoveWorkbook returns true here only because ConfirmDelete was set up to return true for
      // this workbook.
      var ok = mainWindow.RemoveWorkbook(wbVertex);

      Assert.IsTrue(ok, "Confirmation was cancelled");
      CollectionAssert.IsEmpty(Cube.App.TopLevelWorkbooks(), "Top-level workbooks should be empty");
    }

    [Test]
    public void AddWorkbookTopLevelNonConsolidated()
    {
      mockView.Setup(v => v.GetNewWorkbookPath()).Returns("C:/top.xls");
      // The same request with isConsolidated false must be refused: the test expects null and no
      // workbook recorded anywhere.
      var wbVertex = mainWindow.AddWorkbook(false, true);

      Assert.IsNull(wbVertex, "Returned workbook should be null");
      CollectionAssert.IsEmpty(Cube.App.TopLevelWorkbooks(), "Top-level workbooks should be empty");
      CollectionAssert.IsEmpty(Cube.App.Workbooks, "Workbooks should be empty");

      VerifyError();
    }

    /// <summary>
    /// Adding and removing a workbook folder off of a top-level folder.
    /// </summary>
    [Test]
    public void AddRemoveSubFolder()
    {
      mockView.Setup(v => v.GetNewWorkbookPath()).Returns("C:/top.xls");
      var wbTop = mainWindow.AddWorkbook(true, true);
      Assert.IsNotNull(wbTop, "Returned top-level workbook should not be null");

      // Now select the top-level workbook.
      mainWindow.SelectWorkbook(wbTop);

      // Make a sub-level workbook.
      mockView.Setup(v => v.GetNewWorkbookPath()).Returns("C:/sub.xls");
      // With forceTopLevel false, the new workbook is placed under the workbook selected just
      // before, wbTop.
      var wbSub = mainWindow.AddWorkbook(true, false);
      Assert.IsNotNull(wbSub, "Returned sub-level workbook should not be null");

      Assert.IsFalse(Cube.App.TopLevelWorkbooks().Contains(wbSub), "Sub-level workbook should not be top-level");
      // AreEquivalent ignores order, so the child and parent may be listed either way.
      CollectionAssert.AreEquivalent(Cube.App.Workbooks.ToArray(),
                                     new[] {wbSub, wbTop},
                                     "Parent and child workbooks should be all there is");

      // The link runs from child to parent: the child's Targets hold the parent, and the parent's
      // Sources hold the child.
      CollectionAssert.AreEqual(wbSub.Targets.ToArray(),
                                new[] {wbTop},
                                "Parent workbook should be only target");
      CollectionAssert.AreEqual(wbTop.Sources.ToArray(),
                                new[] {wbSub},
                                "Child workbook should be only source");

      // Remove the sub-level workbook.
      mockView.Setup(v => v.ConfirmDelete(wbSub, It.IsAny<bool>())).Returns(true);
      var ok = mainWindow.RemoveWorkbook(wbSub);
      Assert.IsTrue(ok, "Confirmation was cancelled");
      // Removing the child leaves the parent as the only workbook.
      CollectionAssert.AreEqual(Cube.App.Workbooks.ToArray(),
                                new[] {wbTop},
                                "Parent workbook should be all there is");
    }

    [Test]
    public void OpenAppDoesNotExist()
    {
      // The path lies under TestRoot with the application extension, but no such file is copied
      // there.
      var filePath = Path.Combine(Tests.TestRoot,
                                  string.Format("Does Not Exist.{0}", Application.AppExtension));

      // OpenApp on a missing file must not throw; the test then checks the error path.
      mainWindow.OpenApp(filePath);
      VerifyError();
    }

    [Test]
    public void MoveWorkbookStatusOutdated()
    {
      logger.Trace("MoveWorkbookStatusOutdated");
      // Cube.Writer is static and Setup does not reset it, so this writer stays set for tests that
      // run later.
      Cube.Writer = new SpreadsheetGearWriter();
      mainWindow.OpenApp(WashingtonGroupAppPath);
      mainWindow.Merge();
      // Waiting lets the merge finish before GetWorkbookStatus is read.
      mainWindow.WaitForTasks();

      // Check that the Parts workbook is up to date.
      var wbPart = Cube.App.Workbooks.First(wb => wb.DisplayName == "Parts.xls");
      Assert.AreEqual(WorkbookStatus.Updated, mainWindow.GetWorkbookStatus(wbPart), "Parts.xls should be up to date");
      // The parent that Parts.xls merges into, whose status the rest of the test follows.
      var wbTarget = wbPart.Targets.First();

      var filename = Path.GetFileName(wbTarget.WorkbookPath);
      Assert.AreEqual(WorkbookStatus.Updated,
                      mainWindow.GetWorkbookStatus(wbTarget),
                      "{0} should be up to date",
                      filename);

      // Make that workbook a top-level workbook, which will make it out of date.
      mainWindow.MoveWorkbook(wbPart, null);
      // Passing null as the new parent moves Parts.xls to the top level, which leaves its former
      // parent Outdated.
      Assert.AreEqual(WorkbookStatus.Outdated,
                      mainWindow.GetWorkbookStatus(wbTarget),
                      "{0} should be out of date",
                      filename);

      // Merge and see that the target workbook updates again.
      mainWindow.Merge();
      mainWindow.WaitForTasks();
      // A second Merge and wait bring the former parent back to Updated.
      Assert.AreEqual(WorkbookStatus.Updated,
                      mainWindow.GetWorkbookStatus(wbTarget),
                      "{0} should be up to date after merge",
                      filename);
    }

    /// <summary>
    /// Build up the Washington Group workbooks from scratch and build a cube.
    /// </summary>
    [Test]
    public void BuildWashingtonGroupFromScratch()
    {
      Cube.Writer = new SpreadsheetGearWriter();

      // Create a new app.
      mainWindow.NewApp();

      // Create a blueprint file.
      var blueprintPath = Path.Combine(WashingtonGroupBasePath, "Blueprint.xls");
      // Moq assigns blueprintPath to the out argument whenever GetBlueprintPath is called, and the
      // call returns true.
      mockView.Setup(v => v.GetBlueprintPath(out blueprintPath)).Returns(true);
      mainWindow.ChangeBlueprintLocation();

      var bpView = new Mock<IBlueprintWindowView>();
      BlueprintWindow bpWindow = new BlueprintWindow(bpView.Object);
      // The callback stands in for the user while EditBlueprint shows the editor; LoadBlueprints
      // runs before SetCells so there are sheets to mark.
      mockView.Setup(v => v.ShowBlueprintEditor()).Callback(
        () =>
          {
            bpWindow.LoadBlueprints();
            // Marks the single cell (1, 8) on the "Income Statement" sheet as Data.
            bpWindow.SetCells("Income Statement",
                              new[] {new Cell(1, 8)},
                              BlueprintCell.Data);
          });
      mainWindow.EditBlueprint();

      // Add top-level workbook.
      mockView.Setup(v => v.GetNewWorkbookPath()).Returns(Path.Combine(WashingtonGroupBasePath, "Washington Group.xls"));
      var wbTop = mainWindow.AddWorkbook(true, true);

      // Make it the current selected workbook.
      mainWindow.SelectWorkbook(wbTop);

      // Add sub workbook.
      mockView.Setup(v => v.GetNewWorkbookPath()).Returns(Path.Combine(WashingtonGroupBasePath, "Parts.xls"));
      var wbSub = mainWindow.AddWorkbook(true, false);

      mainWindow.SelectWorkbook(wbSub);
      mockView.Setup(v => v.MakeExistingPathsRelative()).Returns(false);
      // Full paths are built under WashingtonGroupBasePath from the three file names, with wbSub
      // selected just before.
      mainWindow.AddExistingFiles(new[] {"Seattle Parts.xls", "Spokane Parts.xls", "Tacoma Parts.xls"}.Select(p=>Path.Combine(
        WashingtonGroupBasePath, p)));

      // The test has no assertions; it passes if the merge and the wait raise no exception.
      mainWindow.Merge();
      mainWindow.WaitForTasks();
    }

    [Test]
    public void AddTopLevelFolderRelativePathBlankApp()
    {
      // The new path sits under Application.AppRoot while the new app still has no file path.
      mockView.Setup(v => v.GetNewWorkbookPath()).Returns(string.Format("{0}/top.xls", Application.AppRoot));
      // Only a consolidated workbook may be top level; it is added while the app has no file path.
      Assert.IsNotNull(mainWindow.AddWorkbook(true, true), "Workbook was not added");
    }

    [Test]
    public void VerifyNoWorkbooks()
    {
      // An empty, non-null sequence is passed, so Verify gets no workbooks instead of its null
      // default; the test passes if no exception escapes.
      mainWindow.Verify(Enumerable.Empty<WorkbookVertex>());
    }
  }
}
