// Stand-in for Excel (Microsoft.Office.Interop.Excel), a host program that this machine lacks.
// It holds only the types and members that DataExpress calls. A workbook keeps the cell values
// and charts that the code puts into it. Showing Excel (Visible = true) prints the active
// workbook as text to standard output, and Save writes the same text to a file: each sheet by
// name with its rows of tab-separated values, then each chart with its source and X-values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSheetType
    {
        xlWorksheet = -4167
    }

    public enum XlChartType
    {
        xl3DColumn = -4100,
        xlXYScatter = -4169,
        xlColumnStacked = 52,
        xlColumnStacked100 = 53,
        xlXYScatterSmoothNoMarkers = 73
    }

    public enum XlRowCol
    {
        xlColumns = 2
    }

    /// <summary>
    /// The Excel application.
    /// </summary>
    public interface Application
    {
        Workbooks Workbooks { get; }

        bool Visible { get; set; }

        void Save(object filename);

        void Quit();
    }

    /// <summary>
    /// The Excel application: prints the active workbook when shown.
    /// </summary>
    public class ApplicationClass : Application
    {
        private Workbooks _workbooks = new Workbooks();
        private bool _visible;

        public Workbooks Workbooks
        {
            get
            {
                if (_workbooks == null) { throw new System.Runtime.InteropServices.COMException("Excel has quit."); }
                return _workbooks;
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                if (value && _workbooks.Active != null)
                {
                    Console.Out.Write(_workbooks.Active.ToText());
                    Console.Out.Flush();
                }
            }
        }

        public void Save(object filename)
        {
            File.WriteAllText((string)filename, _workbooks.Active.ToText());
        }

        /// <summary>
        /// Closes every workbook and ends the application: later calls fail, as on a closed Excel.
        /// </summary>
        public void Quit()
        {
            _workbooks = null;
            _visible = false;
        }
    }

    /// <summary>
    /// The open workbooks; the last one added is the active one.
    /// </summary>
    public class Workbooks
    {
        public Workbook Active { get; private set; }

        public Workbook Add(object template)
        {
            Active = new Workbook();
            return Active;
        }
    }

    public class Workbook
    {
        public Workbook()
        {
            Worksheets = new Sheets();
            Charts = new Charts();
        }

        public Sheets Worksheets { get; private set; }

        public Charts Charts { get; private set; }

        /// <summary>
        /// The workbook as text: each sheet, then each chart.
        /// </summary>
        public string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Worksheet sheet in Worksheets)
            {
                sb.AppendLine("Sheet: " + sheet.Name);
                for (int row = 1; row <= sheet.LastRow; row++)
                {
                    List<string> cells = new List<string>();
                    for (int column = 1; column <= sheet.LastColumn; column++)
                    {
                        cells.Add(Convert.ToString(sheet.GetValue(row, column)));
                    }
                    sb.AppendLine(string.Join("\t", cells));
                }
            }

            foreach (Chart chart in Charts)
            {
                sb.AppendLine(string.Format("Chart: {0}; type {1}; source {2}; x values {3}", chart.Name, chart.ChartType,
                    chart.Source == null ? "" : chart.Source.Address, chart.Series.XValues == null ? "" : ((Range)chart.Series.XValues).Address));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// The worksheets of a workbook.
    /// </summary>
    public class Sheets : IEnumerable
    {
        private List<Worksheet> _sheets = new List<Worksheet>();

        /// <summary>
        /// Adds a sheet in front of the others.
        /// </summary>
        public object Add(object before, object after, object count, object type)
        {
            Worksheet sheet = new Worksheet();
            _sheets.Insert(0, sheet);
            return sheet;
        }

        public IEnumerator GetEnumerator()
        {
            return _sheets.GetEnumerator();
        }
    }

    public class Worksheet
    {
        private Dictionary<long, object> _cells = new Dictionary<long, object>();

        public Worksheet()
        {
            Cells = new Range(this, 1, 1, 1048576, 16384);
        }

        public string Name { get; set; }

        /// <summary>
        /// Every cell of the sheet; Cells[row, column] is one cell.
        /// </summary>
        public Range Cells { get; private set; }

        public int LastRow { get; private set; }

        public int LastColumn { get; private set; }

        /// <summary>
        /// A range from "A1"-style addresses: two corner cells, or one "A2:A9" address.
        /// </summary>
        public Range get_Range(object cell1, object cell2)
        {
            string[] corners = ((string)cell1).Split(':');
            string last = cell2 is string ? (string)cell2 : corners[corners.Length - 1];
            int row1, column1, row2, column2;
            ParseCell(corners[0], out row1, out column1);
            ParseCell(last, out row2, out column2);
            return new Range(this, row1, column1, row2, column2);
        }

        public object GetValue(int row, int column)
        {
            object value;
            _cells.TryGetValue(((long)row << 16) + column, out value);
            return value;
        }

        public void SetValue(int row, int column, object value)
        {
            _cells[((long)row << 16) + column] = value;
            LastRow = Math.Max(LastRow, row);
            LastColumn = Math.Max(LastColumn, column);
        }

        private static void ParseCell(string cell, out int row, out int column)
        {
            column = 0;
            int i = 0;
            for (; i < cell.Length && char.IsLetter(cell[i]); i++)
            {
                column = column * 26 + (char.ToUpperInvariant(cell[i]) - 'A' + 1);
            }
            row = int.Parse(cell.Substring(i));
        }
    }

    /// <summary>
    /// A block of cells on a sheet.
    /// </summary>
    public class Range
    {
        private Worksheet _sheet;
        private int _row1, _column1, _row2, _column2;

        public Range(Worksheet sheet, int row1, int column1, int row2, int column2)
        {
            _sheet = sheet;
            _row1 = row1;
            _column1 = column1;
            _row2 = row2;
            _column2 = column2;
        }

        public object this[object row, object column]
        {
            get
            {
                int r = _row1 + Convert.ToInt32(row) - 1;
                int c = _column1 + Convert.ToInt32(column) - 1;
                return new Range(_sheet, r, c, r, c);
            }
        }

        /// <summary>
        /// Sets the cells from a one-row array or a two-dimensional array.
        /// </summary>
        public object Value2
        {
            get { return _sheet.GetValue(_row1, _column1); }
            set
            {
                Array values = (Array)value;
                if (values.Rank == 1)
                {
                    for (int j = 0; j < values.Length; j++)
                    {
                        _sheet.SetValue(_row1, _column1 + j, values.GetValue(j));
                    }
                }
                else
                {
                    for (int i = 0; i < values.GetLength(0); i++)
                    {
                        for (int j = 0; j < values.GetLength(1); j++)
                        {
                            _sheet.SetValue(_row1 + i, _column1 + j, values.GetValue(i, j));
                        }
                    }
                }
            }
        }

        public object NumberFormat { get; set; }

        public Range EntireColumn
        {
            get { return new Range(_sheet, 1, _column1, 1048576, _column2); }
        }

        /// <summary>
        /// The filled block around this cell, bounded by empty rows and columns.
        /// </summary>
        public Range CurrentRegion
        {
            get
            {
                int row1 = _row1, column1 = _column1, row2 = _row1, column2 = _column1;
                bool grown = true;
                while (grown)
                {
                    grown = false;
                    if (row1 > 1 && RowFilled(row1 - 1, column1 - 1, column2 + 1)) { row1--; grown = true; }
                    if (RowFilled(row2 + 1, column1 - 1, column2 + 1)) { row2++; grown = true; }
                    if (column1 > 1 && ColumnFilled(column1 - 1, row1 - 1, row2 + 1)) { column1--; grown = true; }
                    if (ColumnFilled(column2 + 1, row1 - 1, row2 + 1)) { column2++; grown = true; }
                }
                return new Range(_sheet, row1, column1, row2, column2);
            }
        }

        /// <summary>
        /// The address, such as 'Volume Data'!A1:C5.
        /// </summary>
        public string Address
        {
            get
            {
                return string.Format("'{0}'!{1}{2}:{3}{4}", _sheet.Name, Letters(_column1), _row1, Letters(_column2), _row2);
            }
        }

        private bool RowFilled(int row, int from, int to)
        {
            for (int c = Math.Max(from, 1); c <= to; c++)
            {
                if (_sheet.GetValue(row, c) != null) { return true; }
            }
            return false;
        }

        private bool ColumnFilled(int column, int from, int to)
        {
            for (int r = Math.Max(from, 1); r <= to; r++)
            {
                if (_sheet.GetValue(r, column) != null) { return true; }
            }
            return false;
        }

        private static string Letters(int column)
        {
            string letters = "";
            for (; column > 0; column = (column - 1) / 26)
            {
                letters = (char)('A' + (column - 1) % 26) + letters;
            }
            return letters;
        }
    }

    /// <summary>
    /// The charts of a workbook.
    /// </summary>
    public class Charts : IEnumerable
    {
        private List<Chart> _charts = new List<Chart>();

        public object Add(object before, object after, object count, object type)
        {
            Chart chart = new Chart();
            _charts.Add(chart);
            return chart;
        }

        public IEnumerator GetEnumerator()
        {
            return _charts.GetEnumerator();
        }
    }

    public class Chart
    {
        public Chart()
        {
            Series = new Series();
            ChartTitle = new ChartTitle();
        }

        public string Name { get; set; }

        public Range Source { get; private set; }

        public XlChartType ChartType { get; private set; }

        public Series Series { get; private set; }

        public bool HasTitle { get; set; }

        public ChartTitle ChartTitle { get; private set; }

        /// <summary>
        /// Draws the chart from a source range; keeps the range and the chart type.
        /// </summary>
        public void ChartWizard(object source, object gallery, object format, object plotBy, object categoryLabels,
            object seriesLabels, object hasLegend, object title, object categoryTitle, object valueTitle, object extraTitle)
        {
            Source = (Range)source;
            ChartType = (XlChartType)gallery;
        }

        public object SeriesCollection(object index)
        {
            return Series;
        }

        public void ApplyLayout(int layout, object chartType)
        {
            ChartType = (XlChartType)chartType;
        }
    }

    /// <summary>
    /// A chart's series; XValues is the range its X values come from.
    /// </summary>
    public class Series
    {
        public object XValues { get; set; }
    }

    public class ChartTitle
    {
        public string Text { get; set; }
    }
}
