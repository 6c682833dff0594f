using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NLog;
using SpreadsheetGear;

namespace MergeXLLib
{
    /// <summary>
    /// One line of an input file: a code, an account and its values.
    /// </summary>
    public class IFFItem
    {
        public int LineNumber { get; set; }
        public string Code { get; set; }
        public string Account { get; set; }
        public IEnumerable<double> Values { get; set; }
    }

    /// <summary>
    /// A reader that leaves out everything from the comment character to the end of each line,
    /// keeping the line end.
    /// </summary>
    public class CommentStripperTextReader : TextReader
    {
        private TextReader reader;
        private char commentChar;

        public CommentStripperTextReader(TextReader reader, char commentChar)
        {
            this.reader = reader;
            this.commentChar = commentChar;
        }

        public override int Peek()
        {
            SkipComment();
            return reader.Peek();
        }

        public override int Read()
        {
            SkipComment();
            return reader.Read();
        }

        private void SkipComment()
        {
            if (reader.Peek() != commentChar)
                return;
            for (int c = reader.Peek(); c != -1 && c != '\r' && c != '\n'; c = reader.Peek())
                reader.Read();
        }
    }

    /// <summary>
    /// Reads figures from text files and lays them out in workbooks by row and column maps.
    /// </summary>
    public static class InputFromFile
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        public static readonly char[] WhitespaceDelimiters = { ' ', '\t' };

        public static IEnumerable<IFFItem> Parse(string path, char[] delimiters, char commentChar)
        {
            logger.Trace("Parse");
            using (var stream = File.OpenRead(path))
                return Parse(stream, delimiters, commentChar);
        }

        /// <summary>
        /// Each non-empty line is a code, an account and values; LineNumber counts lines from 1.
        /// </summary>
        public static IEnumerable<IFFItem> Parse(Stream stream, char[] delimiters, char commentChar)
        {
            var items = new List<IFFItem>();
            var reader = new CommentStripperTextReader(new StreamReader(stream), commentChar);
            int lineNumber = 0;
            for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
            {
                lineNumber++;
                var fields = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 0)
                    continue;
                items.Add(new IFFItem
                {
                    LineNumber = lineNumber,
                    Code = fields[0],
                    Account = fields[1],
                    Values = fields.Skip(2).Select(f => double.Parse(f, CultureInfo.InvariantCulture)).ToArray()
                });
            }
            return items;
        }

        /// <summary>
        /// The largest number of values on a line.
        /// </summary>
        public static int GetDataColumnCount(Stream stream, char[] delimiters, char commentChar)
        {
            return Parse(stream, delimiters, commentChar).Select(i => i.Values.Count()).DefaultIfEmpty().Max();
        }

        /// <summary>
        /// Adds each mapped value into its cells of a new workbook per code, on a sheet named as
        /// the blueprint. Items whose code is not in codes or whose account has no rows are
        /// unmapped. Cleared holds, per sheet, the cells that the before-input action empties
        /// and that got no value.
        /// </summary>
        public static void MakeWorkbooks(IEnumerable<IFFItem> items, Blueprint blueprint, ISet<string> codes,
            IDictionary<int, IEnumerable<int>> columnMap, IDictionary<string, IList<int>> rowMap,
            IFFBeforeInputAction beforeAction, out IEnumerable<IFFItem> unmapped,
            out IDictionary<string, IWorkbook> workbooks, out IDictionary<IWorksheet, IEnumerable<Cell>> cleared)
        {
            logger.Trace("MakeWorkbooks");
            var skipped = new List<IFFItem>();
            workbooks = new Dictionary<string, IWorkbook>();
            foreach (var item in items)
            {
                IList<int> rows;
                if (!codes.Contains(item.Code) || !rowMap.TryGetValue(item.Account, out rows))
                {
                    skipped.Add(item);
                    continue;
                }

                IWorkbook workbook;
                if (!workbooks.TryGetValue(item.Code, out workbook))
                {
                    workbooks[item.Code] = workbook = Factory.GetWorkbook();
                    workbook.Worksheets[0].Name = blueprint.Name;
                }

                var sheet = workbook.Worksheets[0];
                var values = item.Values.ToArray();
                foreach (var map in columnMap.Where(m => m.Key < values.Length))
                    foreach (var column in map.Value)
                        foreach (var row in rows)
                        {
                            var cell = sheet.Cells[row, column];
                            cell.Value = (double)(cell.Value ?? 0d) + values[map.Key];
                        }
            }

            var columns = columnMap.Values.SelectMany(c => c).Distinct().ToArray();
            var toClear =
                beforeAction == IFFBeforeInputAction.ClearMappedData ?
                    rowMap.Values.SelectMany(r => r).Distinct().SelectMany(r => columns.Select(c => new Cell(c, r, BlueprintCell.Data))) :
                beforeAction == IFFBeforeInputAction.ClearAllData ? blueprint.Cells(BlueprintCell.Data) :
                Enumerable.Empty<Cell>();
            cleared = workbooks.Values.Select(w => w.Worksheets[0]).ToDictionary(s => s,
                s => (IEnumerable<Cell>)toClear.Where(c => s.Cells[c.Row, c.Column].Value == null).ToArray());
            unmapped = skipped;
        }
    }
}
