using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using SpreadsheetGear;

namespace MergeXLLib
{
    /// <summary>
    /// The library calls that no window reaches.
    /// </summary>
    [TestFixture]
    public class LibraryCallsTests
    {
        [Test]
        public void ProtectWorksheets()
        {
            var path = Path.Combine(UI.Tests.TestRoot, "Protect.xlsx");
            var book = Factory.GetWorkbook();
            book.Worksheets.Add();
            book.SaveAs(path, FileFormat.OpenXMLWorkbook);

            new SpreadsheetGearWriter().ProtectWorksheets(path);

            CollectionAssert.AreEqual(new[] { true, true },
                Factory.GetWorkbook(path).Worksheets.Cast<IWorksheet>().Select(s => s.ProtectContents));
        }

        /// <summary>
        /// The trial runs out on its thirtieth day, when the start refuses to run.
        /// </summary>
        [Test]
        public void TrialEndsAfterThirtyDays()
        {
            var trialStart = MergeXL.License.TrialStart;
            MergeXL.License.TrialStart = BitConverter.GetBytes(DateTime.Now.AddDays(-30).Ticks);
            try
            {
                Assert.AreEqual(0, MergeXL.License.GetDaysLeft());
            }
            finally
            {
                MergeXL.License.TrialStart = trialStart;
            }
        }
    }
}
