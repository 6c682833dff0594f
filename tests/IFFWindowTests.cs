using System.IO;
using System.Threading;
using Moq;
using NUnit.Framework;
using SpreadsheetGear;

namespace MergeXLLib.UI
{
    [TestFixture]
    public class IFFWindowTests
    {
        /// <summary>
        /// Four lines into city001 and city002 of the IFF demo: city001's two lines of one account
        /// sum, its old figure in a mapped row is cleared, and the line of an unknown code goes to
        /// the suspense file.
        /// </summary>
        [Test]
        public void RunIFFIntoTwoWorkbooks()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            var folder = InputFromFileTests.IFFFullTestPath;
            System.Environment.SetEnvironmentVariable(Application.AppRootName, folder);
            Cube.App = Application.FromOldApp(Path.Combine(folder, "IFF Demo.mge"));
            Cube.Writer = new SpreadsheetGearWriter();
            var dataPath = Path.Combine(folder, "run.txt");
            File.WriteAllLines(dataPath, new[] {
                "city001 100004 1 2", "city001 100004 3 4", "city002 100006 5 6", "city009 100004 7 8" });

            var view = new Mock<IIFFWindowView>();
            var window = new IFFWindow(view.Object);
            int columns, mappedRows, dataRows;
            Assert.IsTrue(window.SetInputPath(dataPath, out columns));
            window.SelectSheet(out mappedRows, out dataRows);
            Assert.AreEqual(new[] { 2, 3, 3 }, new[] { columns, mappedRows, dataRows });

            window.RunIFF(IFFBeforeInputAction.ClearMappedData);
            window.WaitForTasks();

            var suspensePath = Path.Combine(folder, "run.suspense.txt");
            view.Verify(v => v.EndIFF(4, 1, suspensePath));
            StringAssert.StartsWith("city009 100004 7 8 :", File.ReadAllText(suspensePath));
            // Values 1, 2 go to the first two named columns, B and C.
            var city001 = Factory.GetWorkbook(Path.Combine(folder, "city001.xls")).Worksheets["Sheet1"];
            var city002 = Factory.GetWorkbook(Path.Combine(folder, "city002.xls")).Worksheets["Sheet1"];
            Assert.AreEqual(new object[] { 4d, 6d, null, 5d, 6d },
                new[] { city001.Cells["B2"].Value, city001.Cells["C2"].Value, city001.Cells["B3"].Value, city002.Cells["B4"].Value, city002.Cells["C4"].Value });
        }
    }
}
