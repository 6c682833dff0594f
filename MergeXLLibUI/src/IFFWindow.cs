/*
 * Reads a whitespace-delimited data file and writes its figures into the application's plain
 * workbooks, one blueprint sheet at a time. SetInputPath counts the file's data columns and
 * SelectSheet picks the blueprint; both must run before RunIFF, which reads inputPath and
 * blueprint. The cached column map is shared state and is reset whenever the file or sheet
 * changes. RunIFF parses the file and builds a workbook per code with InputFromFile.MakeWorkbooks
 * on a background task. It then writes a suspense file and each matching workbook, and hands the
 * outcome to the view on the UI context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace MergeXLLib.UI
{
    /// <summary>
    /// Presenter of the input-from-file window: the data file, the sheet with its row and column
    /// maps, and one background input at a time through iffTask.
    /// </summary>
    public class IFFWindow : IIFFWindow
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The same character is used for column counting, parsing and the suspense lines, so a
        /// suspense file parses back with its line numbers skipped.
        /// </summary>
        private const char CommentChar = ':';

        private IIFFWindowView view;
        private string inputPath;
        private int dataColumnCount;
        private Blueprint blueprint;
        private IDictionary<int, int> columnMap;  // data column to blueprint column
        /// <summary>
        /// Holds the continuation of the latest run rather than the work itself; each RunIFF
        /// replaces it and the cancellation source.
        /// </summary>
        private Task iffTask;
        private CancellationTokenSource cancellation;

        public IFFWindow(IIFFWindowView view) { this.view = view; }

        /// <summary>
        /// The selected sheet's map from account to rows; empty where the sheet has none.
        /// </summary>
        private IDictionary<string, IList<int>> RowMap
        {
            get
            {
                IDictionary<string, IList<int>> map;
                // The empty fallback is not stored in IFFRowMap, so only EditRowMap adds a sheet's
                // map to the application.
                return Cube.App.IFFRowMap.TryGetValue(blueprint.Name, out map) ? map : new Dictionary<string, IList<int>>();
            }
        }

        /// <summary>
        /// Value i goes to the i-th named blueprint column until the user edits the map.
        /// </summary>
        private IDictionary<int, int> ColumnMap
        {
            get
            {
                // For example, named columns 9, 2 and 5 with two data columns give {0: 2, 1: 5}.
                // Keys past the named columns are absent, so those values are not placed.
                return columnMap ?? (columnMap = blueprint.ColumnNameMap.Keys.OrderBy(c => c)
                    .Take(dataColumnCount).Select((c, i) => new { c, i }).ToDictionary(m => m.i, m => m.c));
            }
        }

        private IEnumerable<int> DataRows()
        {
            // Each data row once; these are the rows offered to the row-map editor.
            return blueprint.Cells(BlueprintCell.Data).Select(c => c.Row).Distinct();
        }

        public bool SetInputPath(string filePath, out int numDataColumns)
        {
            logger.Trace("SetInputPath");
            // On failure inputPath and dataColumnCount keep their earlier values, so the previous
            // file stays selected.
            numDataColumns = 0;
            try
            {
                using (var stream = File.OpenRead(filePath))
                    numDataColumns = InputFromFile.GetDataColumnCount(stream, InputFromFile.WhitespaceDelimiters, CommentChar);
            }
            catch (Exception ex)
            {
                logger.ErrorException("SetInputPath", ex);
                view.DisplayError(ex);
                return false;
            }

            inputPath = filePath;
            dataColumnCount = numDataColumns;
            // Dropped so the default map is rebuilt for the new column count.
            columnMap = null;
            return true;
        }

        public void SelectSheet(out int numMappedRows, out int numDataRows, string sheetName = null)
        {
            logger.Trace("SelectSheet");
            // A null name picks the first blueprint; First throws where no blueprint matches.
            blueprint = Cube.App.Blueprints.First(b => sheetName == null || b.Name == sheetName);
            columnMap = null;
            // Counts distinct rows, so a row mapped by two accounts counts once.
            numMappedRows = RowMap.Values.SelectMany(r => r).Distinct().Count();
            numDataRows = DataRows().Count();
        }

        public void EditColumnMap()
        {
            logger.Trace("EditColumnMap");
            IDictionary<int, int> newMap;
            // Reading ColumnMap here builds the default map if none is cached; the map stays as it
            // was when the view returns false.
            if (view.UpdateColumnMap(dataColumnCount, blueprint.ColumnNameMap, ColumnMap, out newMap))
                columnMap = newMap;
        }

        public void EditRowMap()
        {
            logger.Trace("EditRowMap");
            IDictionary<string, IList<int>> newMap;
            if (!view.UpdateRowMap(DataRows(), RowMap, out newMap))
                return;

            Cube.App.IFFRowMap[blueprint.Name] = newMap;
            Cube.IsAppDirty = true;
        }

        /// <summary>
        /// Parses the data file and writes each code's figures onto the plain workbook with that
        /// code; unmapped lines go to a suspense file beside the data file.
        /// </summary>
        public void RunIFF(IFFBeforeInputAction beforeAction)
        {
            logger.Trace("RunIFF");

            // Fields are copied into locals before the task starts, so a later SelectSheet or
            // SetInputPath cannot change a running input.
            var app = Cube.App;
            var writer = Cube.Writer;
            var sheet = blueprint;
            var path = inputPath;
            var rows = RowMap;
            // Each data column goes to exactly one blueprint column, in the many-columns shape
            // MakeWorkbooks accepts.
            var columns = ColumnMap.ToDictionary(m => m.Key, m => (IEnumerable<int>)new[] { m.Value });
            // Vertices of one file share a Properties object, so Distinct yields each file once.
            // Consolidated workbooks and those without a code get no input.
            var plain = app.Workbooks.Select(w => w.Properties).Distinct()
                .Where(p => !p.IsConsolidated && !string.IsNullOrEmpty(p.Code)).ToArray();
            // For example, C:\in\data.txt gives C:\in\data.suspense.txt.
            var suspensePath = Path.ChangeExtension(path, ".suspense.txt");
            int total = 0, skipped = 0;

            cancellation = new CancellationTokenSource();
            var token = cancellation.Token;
            Action<object> progressAction;
            view.BeginIFF(out progressAction, plain.Length);
            var progress = new Progress<object>(progressAction);

            // The token only prevents a start; once running, cancellation is checked between
            // workbooks.
            var work = Task.Run(() =>
            {
                var items = InputFromFile.Parse(path, InputFromFile.WhitespaceDelimiters, CommentChar);
                IEnumerable<IFFItem> unmapped;
                IDictionary<string, SpreadsheetGear.IWorkbook> workbooks;
                IDictionary<SpreadsheetGear.IWorksheet, IEnumerable<Cell>> cleared;
                InputFromFile.MakeWorkbooks(items, sheet, new HashSet<string>(plain.Select(p => p.Code)), columns, rows,
                    beforeAction, out unmapped, out workbooks, out cleared);

                // Counts the file's non-empty lines, mapped or not.
                total = items.Count();
                skipped = unmapped.Count();
                // Written as data lines with the line number as a comment, so the file can be input again.
                File.WriteAllLines(suspensePath, unmapped.Select(i => string.Format(CultureInfo.InvariantCulture,
                    "{0} {1} {2} {3} line {4}", i.Code, i.Account,
                    string.Join(" ", i.Values.Select(v => v.ToString(CultureInfo.InvariantCulture))), CommentChar, i.LineNumber)));

                // Codes with no mapped line built no workbook, so their files are not written.
                foreach (var properties in plain.Where(p => workbooks.ContainsKey(p.Code)))
                {
                    token.ThrowIfCancellationRequested();
                    var output = properties.WorkbookPath.ToCanonicalPath();
                    // ClearAllData starts from the template, and the other actions start from the
                    // workbook's current file. The add flag is set only for AddToExistingData, and
                    // the cleared cells are passed only for ClearMappedData.
                    writer.WriteWithTemplate(
                        beforeAction == IFFBeforeInputAction.ClearAllData ? app.TemplateWorkbookPath : output,
                        new[] { workbooks[properties.Code].Worksheets[sheet.Name] },
                        output,
                        beforeAction == IFFBeforeInputAction.AddToExistingData,
                        beforeAction == IFFBeforeInputAction.ClearMappedData ? cleared : null);
                    progress.Report(output);
                }
            }, token);

            // Runs on the UI synchronisation context, so RunIFF must be called on the UI thread.
            iffTask = work.ContinueWith(task =>
            {
                // A cancellation thrown with this token ends the task as cancelled rather than
                // faulted.
                if (task.IsCanceled)
                    view.IFFCancelled();
                else if (task.Exception != null)
                {
                    logger.ErrorException("IFF", task.Exception);
                    view.DisplayError(task.Exception);
                }
                else
                    view.EndIFF(total, skipped, suspensePath);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void CancelIFF()
        {
            logger.Trace("CancelIFF");
            // Null until the first RunIFF, so cancelling before any run does nothing.
            if (cancellation != null)
                cancellation.Cancel();
        }

        public void WaitForTasks()
        {
            // Waits for the input and the view calls that end it.
            if (iffTask != null)
                iffTask.Wait();
        }
    }
}
