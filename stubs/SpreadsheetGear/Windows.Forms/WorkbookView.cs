// Stand-in for SpreadsheetGear.Windows.Forms, which no registry serves: a plain grid of the active
// worksheet with sheet tabs and range selection, written from its only caller, ControlBlueprintEditor.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SpreadsheetGear.Windows.Forms
{
    public delegate void RangeSelectionChangedEventHandler(object sender, RangeSelectionChangedEventArgs e);

    public delegate void ActiveTabChangedEventHandler(object sender, ActiveTabChangedEventArgs e);

    public class RangeSelectionChangedEventArgs : EventArgs { }

    public class ActiveTabChangedEventArgs : EventArgs
    {
        public ActiveTabChangedEventArgs(ISheet sheet) { Sheet = sheet; }

        public ISheet Sheet { get; }
    }

    /// <summary>
    /// Shows the cells of the active worksheet and a tab per worksheet; the mouse selects cells,
    /// whole rows (row headers), whole columns (column headers) or all (top left corner).
    /// </summary>
    public class WorkbookView : UserControl
    {
        /// <summary>
        /// Every row and column is drawn at these fixed sizes; the sheet's own row heights and
        /// column widths are not read, whereas SpreadsheetGear draws them.
        /// </summary>
        const int CW = 72, RH = 20, HW = 44, HH = 20; // cell width, row height, header width, header height

        /// <summary>Excel's default palette as 0xRRGGBB; ColorIndex n is entry n - 1.</summary>
        static readonly int[] Palette =
        {
            0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF,
            0x800000, 0x008000, 0x000080, 0x808000, 0x800080, 0x008080, 0xC0C0C0, 0x808080,
            0x9999FF, 0x993366, 0xFFFFCC, 0xCCFFFF, 0x660066, 0xFF8080, 0x0066CC, 0xCCCCFF,
            0x000080, 0xFF00FF, 0xFFFF00, 0x00FFFF, 0x800080, 0x800000, 0x008080, 0x0000FF,
            0x00CCFF, 0xCCFFFF, 0xCCFFCC, 0xFFFF99, 0x99CCFF, 0xFF99CC, 0xCC99FF, 0xFFCC99,
            0x3366FF, 0x33CCCC, 0x99CC00, 0xFFCC00, 0xFF9900, 0xFF6600, 0x666699, 0x969696,
            0x003366, 0x339966, 0x003300, 0x333300, 0x993300, 0x993366, 0x333399, 0x333333,
        };
        static readonly Brush SelectionBrush = new SolidBrush(Color.FromArgb(60, Color.RoyalBlue));
        static readonly Pen ActivePen = new Pen(Color.Black, 2);
        static readonly StringFormat Center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        static readonly StringFormat NearText = new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center };
        static readonly StringFormat FarText = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };

        readonly object sync = new object();
        readonly Grid grid = new Grid();
        readonly VScrollBar vScroll = new VScrollBar { Dock = DockStyle.Right };
        readonly HScrollBar hScroll = new HScrollBar { Dock = DockStyle.Bottom };
        readonly ToolStrip tabs = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden };
        IWorkbook workbook;
        IWorksheet sheet;
        int rows, columns; // rows and columns shown
        int ar, ac, er, ec; // active cell (where the selection started) and the opposite corner
        bool wholeRows, wholeColumns;

        public WorkbookView()
        {
            Controls.AddRange(new Control[] { grid, vScroll, hScroll, tabs });
            vScroll.ValueChanged += (s, e) => grid.Invalidate();
            hScroll.ValueChanged += (s, e) => grid.Invalidate();
            grid.Resize += (s, e) => SetScrollBars();
            grid.Paint += PaintGrid;
            // Selection is by mouse only; there are no keys to move the active cell and no in-cell
            // editing, both of which SpreadsheetGear offers.
            grid.MouseDown += (s, e) => { grid.Focus(); Pick(e, true); };
            grid.MouseMove += (s, e) => { if (e.Button == MouseButtons.Left) Pick(e, false); };
            grid.MouseWheel += (s, e) => vScroll.Value = Math.Max(0, Math.Min(vScroll.Maximum - vScroll.LargeChange + 1, vScroll.Value - e.Delta / 40));
        }

        public event RangeSelectionChangedEventHandler RangeSelectionChanged;

        public event ActiveTabChangedEventHandler ActiveTabChanged;

        /// <summary>
        /// These flags and WorkbookSetState are kept but never read here; in SpreadsheetGear the
        /// flags turn the view's edit commands, range explorer, workbook designer and workbook
        /// explorer on or off.
        /// </summary>
        public bool AllowEditCommands { get; set; }

        public bool AllowRangeExplorer { get; set; }

        public bool AllowWorkbookDesigner { get; set; }

        public bool AllowWorkbookExplorer { get; set; }

        public string WorkbookSetState { get; set; }

        /// <summary>Setting it shows its active worksheet.</summary>
        public IWorkbook ActiveWorkbook
        {
            get => workbook;
            set
            {
                workbook = value;
                sheet = null;
                tabs.Items.Clear();
                // Tabs are made once per workbook and do not follow sheets added, renamed or
                // deleted afterwards, as SpreadsheetGear's tabs do.
                foreach (IWorksheet ws in value.Worksheets)
                    tabs.Items.Add(new ToolStripButton(ws.Name, null, (s, e) => ActiveSheet = ws));
                ShowSheet(value.ActiveWorksheet ?? value.Worksheets[0]);
            }
        }

        /// <summary>Setting it makes the sheet the workbook's active sheet and shows it.</summary>
        public ISheet ActiveSheet
        {
            get => sheet;
            set { value.Select(); ShowSheet((IWorksheet)value); }
        }

        public IWorksheet ActiveWorksheet => sheet;

        /// <summary>The selected cells; whole rows, whole columns or all give EntireRow, EntireColumn or Cells.</summary>
        public IRange RangeSelection
        {
            get
            {
                if (sheet == null) return null;
                int r1 = Math.Min(ar, er), r2 = Math.Max(ar, er), c1 = Math.Min(ac, ec), c2 = Math.Max(ac, ec);
                return wholeRows && wholeColumns ? sheet.Cells
                    : wholeRows ? sheet.Cells[r1, 0, r2, 0].EntireRow
                    : wholeColumns ? sheet.Cells[0, c1, 0, c2].EntireColumn
                    : sheet.Cells[r1, c1, r2, c2];
            }
        }

        internal IRange ActiveCell => sheet?.Cells[ar, ac];

        public void GetLock() => Monitor.Enter(sync);

        /// <summary>Releases the lock and repaints, as cells may have changed under it.</summary>
        public void ReleaseLock()
        {
            Monitor.Exit(sync);
            grid.Invalidate();
        }

        void ShowSheet(IWorksheet ws)
        {
            bool same = sheet != null && sheet.Index == ws.Index;
            sheet = ws;
            if (!same)
            {
                ar = ac = er = ec = 0;
                wholeRows = wholeColumns = false;
                vScroll.Value = hScroll.Value = 0;
            }
            IRange used = ws.UsedRange;
            // Scrolling reaches only the used range plus a margin, at least 100 rows and 26
            // columns; SpreadsheetGear scrolls over the whole sheet.
            rows = Math.Max(100, used.Row + used.RowCount + 20);
            columns = Math.Max(26, used.Column + used.ColumnCount + 5);
            SetScrollBars();
            foreach (ToolStripButton b in tabs.Items) b.Checked = b.Text == ws.Name;
            grid.Invalidate();
            ActiveTabChanged?.Invoke(this, new ActiveTabChangedEventArgs(ws));
            if (!same) RangeSelectionChanged?.Invoke(this, new RangeSelectionChangedEventArgs());
        }

        void SetScrollBars()
        {
            vScroll.LargeChange = Math.Max(1, (grid.Height - HH) / RH);
            vScroll.Maximum = Math.Max(0, rows - 1);
            hScroll.LargeChange = Math.Max(1, (grid.Width - HW) / CW);
            hScroll.Maximum = Math.Max(0, columns - 1);
        }

        /// <summary>Starts (down) or extends the selection at the mouse; a header starts whole rows or columns.</summary>
        void Pick(MouseEventArgs e, bool down)
        {
            if (sheet == null) return;
            int r = e.Y < HH ? -1 : Math.Min(rows - 1, vScroll.Value + (e.Y - HH) / RH);
            int c = e.X < HW ? -1 : Math.Min(columns - 1, hScroll.Value + (e.X - HW) / CW);
            var old = (ar, ac, er, ec, wholeRows, wholeColumns);
            if (down)
            {
                wholeRows = c < 0;
                wholeColumns = r < 0;
                if ((ModifierKeys & Keys.Shift) == 0) { ar = Math.Max(r, 0); ac = Math.Max(c, 0); }
            }
            er = Math.Max(r, 0);
            ec = Math.Max(c, 0);
            if (old == (ar, ac, er, ec, wholeRows, wholeColumns)) return;
            grid.Invalidate();
            RangeSelectionChanged?.Invoke(this, new RangeSelectionChangedEventArgs());
        }

        void PaintGrid(object s, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(SystemColors.Window);
            if (sheet == null) return;
            lock (sync)
            {
                int r1 = Math.Min(ar, er), r2 = Math.Max(ar, er), c1 = Math.Min(ac, ec), c2 = Math.Max(ac, ec);
                int top = vScroll.Value, left = hScroll.Value;
                int nr = Math.Min(rows - top, (grid.Height - HH) / RH + 1), nc = Math.Min(columns - left, (grid.Width - HW) / CW + 1);
                for (int i = 0, r = top; i < nr; i++, r++)
                {
                    Header(g, new Rectangle(0, HH + i * RH, HW, RH), (r + 1).ToString(), wholeColumns || r >= r1 && r <= r2);
                    for (int j = 0, c = left; j < nc; j++, c++)
                    {
                        var rect = new Rectangle(HW + j * CW, HH + i * RH, CW, RH);
                        IRange cell = sheet.Cells[r, c];
                        int ci = cell.Interior.ColorIndex;
                        if (cell.Interior.Pattern == Pattern.Solid && ci >= 1 && ci <= Palette.Length)
                            using (var b = new SolidBrush(Color.FromArgb(Palette[ci - 1] >> 16, Palette[ci - 1] >> 8 & 255, Palette[ci - 1] & 255)))
                                g.FillRectangle(b, rect);
                        if ((wholeColumns || r >= r1 && r <= r2) && (wholeRows || c >= c1 && c <= c2))
                            g.FillRectangle(SelectionBrush, rect);
                        g.DrawRectangle(Pens.LightGray, rect);
                        // Text uses the control's font in black, numbers right-aligned and the
                        // rest left-aligned; the cell's own font, colour and alignment are not
                        // shown as they are in SpreadsheetGear.
                        g.DrawString(cell.Text, Font, Brushes.Black, new RectangleF(rect.X + 2, rect.Y, CW - 4, RH), cell.ValueType == ValueType.Number ? FarText : NearText);
                        if (r == ar && c == ac) g.DrawRectangle(ActivePen, rect);
                    }
                }
                for (int j = 0, c = left; j < nc; j++, c++)
                    Header(g, new Rectangle(HW + j * CW, 0, CW, HH), ColumnName(c), wholeRows || c >= c1 && c <= c2);
                Header(g, new Rectangle(0, 0, HW, HH), "", false);
            }
        }

        void Header(Graphics g, Rectangle rect, string text, bool selected)
        {
            g.FillRectangle(selected ? Brushes.LightSteelBlue : SystemBrushes.Control, rect);
            g.DrawRectangle(SystemPens.ControlDark, rect);
            g.DrawString(text, Font, SystemBrushes.ControlText, rect, Center);
        }

        static string ColumnName(int column)
        {
            string name = "";
            for (int n = column + 1; n > 0; n = (n - 1) / 26) name = (char)('A' + (n - 1) % 26) + name;
            return name;
        }

        class Grid : Control
        {
            public Grid()
            {
                Dock = DockStyle.Fill;
                DoubleBuffered = true;
                ResizeRedraw = true;
            }
        }
    }
}
