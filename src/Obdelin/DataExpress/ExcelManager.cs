using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace Obdelin.DataExpress
{
    public class ExcelManager
    {
        private Excel.Application app;                      // Excel Application
        private Excel.Workbook workbook;                    // Active Excel Workbook
        private Excel.Worksheet worksheet;                  // Active Excel Worksheet
        private Excel.Range range;                          // Active Excel Range
        private Excel.Chart chart = null;                   // Active Chart Object

        private object missing = System.Type.Missing;       // System.Type.Missing object for when we will not specify a parameter
        /// <summary>
        /// Supports at most 39 columns (A..AM). Wider tables index past the array.
        /// </summary>
        private string[] columnLetters = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L",
                                                            "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "AA", "AB", "AC", "AD", "AE", "AF", 
                                                            "AG", "AH", "AI", "AJ", "AK", "AL", "AM"};               
        private string[] formatColumns = new string[] {"Speed", "Speed85", "Occupancy", "Headway", "Gap"};

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static ExcelManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Gets the column letters.
        /// </summary>
        /// <value>
        /// The column letters.
        /// </value>
        public string[] ColumnLetters
        {
            get { return columnLetters; }
        }

        private ExcelManager()
        {
            // One Excel instance is created when the singleton first loads and is shared by every
            // export until SaveFile quits it. The next workbook then starts a new one.
            app = new Microsoft.Office.Interop.Excel.ApplicationClass();
        }

        /// <summary>
        /// Creates the new work book.
        /// </summary>
        /// <param name="name">The name.</param>
        public void CreateNewWorkBook(string name)
        {
            if (app == null) { app = new Microsoft.Office.Interop.Excel.ApplicationClass(); }
            workbook = app.Workbooks.Add(missing);
        }

        /// <summary>
        /// Gets the worksheet.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public Excel.Worksheet GetWorksheet(string name)
        {
            if (workbook == null)
            {
                CreateNewWorkBook("WorkBook1");
            }

            foreach (Excel.Worksheet sheet in workbook.Worksheets)
            {
                if (sheet.Name == name)
                    return sheet;
            }

            // A new sheet is placed before the first sheet, so later sheets appear to the left.
            Excel.Worksheet newSheet = (Excel.Worksheet)workbook.Worksheets.Add(missing, missing, 1, Excel.XlSheetType.xlWorksheet);
            newSheet.Name = name;
            return newSheet;
        }

        /// <summary>
        /// Sets the header.
        /// </summary>
        /// <param name="ws">The ws.</param>
        /// <param name="columnNames">The column names.</param>
        public void SetHeader(Excel.Worksheet ws, List<string> columnNames)
        {
            // An empty list gives index -1 and throws.
            Excel.Range headerBlock = ws.get_Range("A1", string.Format("{0}1", this.columnLetters[columnNames.Count-1]));
            headerBlock.Value2 = columnNames.ToArray(); // faster to dump an array to cells than worry about cell logic
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="ws">The ws.</param>
        /// <param name="dt">The dt.</param>
        /// <param name="progressBar">The progress bar.</param>
        public void SetData(Excel.Worksheet ws, DataTable dt, Telerik.WinControls.UI.RadProgressBar progressBar)
        {
            int unhiddenCols = 0;
            foreach (DataColumn column in dt.Columns)
            {
                if (column.ColumnMapping != MappingType.Hidden) { unhiddenCols++; }
            }
            object[,] values = new object[dt.Rows.Count,unhiddenCols];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int index = 0;
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    DataRow row = dt.Rows[i];
                    DataColumn column = dt.Columns[j];
                    if (column.ColumnMapping != MappingType.Hidden)
                    {
                        // The timestamp is written as text so Excel does not reinterpret the .NET
                        // date. The column is then given a date format below.
                        if (j == 0) // the first column is always the timestamp
                        {
                            values[i, index++] = row[column.ColumnName].ToString();
                        }
                        else
                        {
                            values[i, index++] = row[column.ColumnName];
                        }
                    }
                }

                // The bar advances one step per row and stops at its maximum, so a small maximum
                // never overflows.
                if ((progressBar != null) && (progressBar.Value1 < progressBar.Maximum))
                {
                    progressBar.Value1 += 1;
                    progressBar.Refresh();

                }
            }

            Excel.Range dataBlock = ws.get_Range("A2", columnLetters[unhiddenCols-1] + (dt.Rows.Count + 1));
            dataBlock.Value2 = values;
            dataBlock = ws.get_Range("A2", "A" + (dt.Rows.Count + 1));

            // change the format for certain columns. .Net's ToShortTimeString has a format option, but Excel's does not.
            dataBlock.EntireColumn.NumberFormat = "mm/dd hh:mm";

            // Counts only visible columns, so the letter lines up with the position written into
            // values, not with the DataTable index.
            int columnLookup = 0;
            foreach (DataColumn column in dt.Columns)
            {
                if (column.ColumnMapping != MappingType.Hidden)
                {
                    foreach (string format in formatColumns)
                    {
                        if (format == column.ColumnName)
                        {
                            dataBlock = ws.get_Range(columnLetters[columnLookup] + "2", columnLetters[columnLookup] + (dt.Rows.Count + 1));
                            dataBlock.EntireColumn.NumberFormat = "0.0";
                            break;
                        }
                    }
                    columnLookup++;
                }
            }
        }

        /// <summary>
        /// Creates the chart.
        /// </summary>
        /// <param name="ws">The ws.</param>
        /// <param name="column">The column.</param>
        /// <param name="numRows">The num rows.</param>
        /// <param name="name">The name.</param>
        public void CreateChart(Excel.Worksheet ws, string column, int numRows, string name)
        {
            chart = (Excel.Chart)workbook.Charts.Add(missing, missing, missing, missing);
            chart.Name = name;
            range = ws.get_Range(column + "1", column + (numRows + 1));

            try
            {
                chart.ChartWizard(range, Excel.XlChartType.xlXYScatterSmoothNoMarkers, missing, Excel.XlRowCol.xlColumns, missing, missing, missing,
                                       missing, missing, missing, missing);
            }
            catch
            {
                chart.ChartWizard(range, Excel.XlChartType.xlXYScatter, missing, Excel.XlRowCol.xlColumns, missing, missing, missing,
                                       missing, missing, missing, missing);
            }
           
            Excel.Series series = (Excel.Series)chart.SeriesCollection(1);
            series.XValues = ws.get_Range("A2:A" + (numRows + 1), missing); // get the timestamps
        }

        public void CreateLaneChart(Excel.Worksheet ws, string column, int numRows, string name)
        {
            chart = (Excel.Chart)workbook.Charts.Add(missing, missing, missing, missing);
            chart.Name = name;
            // The chart takes the whole contiguous block around A1, so every column on the sheet
            // becomes a series.
            range = (Excel.Range)ws.Cells[1,1];

            try
            {
                chart.ChartWizard(range.CurrentRegion, Excel.XlChartType.xlXYScatterSmoothNoMarkers, missing,
                                        Excel.XlRowCol.xlColumns, missing, missing, missing,
                                       missing, missing, missing, missing);
                Excel.Series series = (Excel.Series)chart.SeriesCollection(1);
                series.XValues = ws.get_Range("A2:A" + (numRows + 1), missing); // get the timestamps
            }
            catch
            {

            }
            
        }

        /// <summary>
        /// Creates the bar chart.
        /// </summary>
        /// <param name="ws">The ws.</param>
        /// <param name="indexes">The indexes.</param>
        /// <param name="numRows">The num rows.</param>
        /// <param name="name">The name.</param>
        /// <param name="title">The title.</param>
        /// <param name="percents">if set to <c>true</c> [percents].</param>
        /// <param name="valueDisplay">if set to <c>true</c> [value display].</param>
        public void CreateBarChart(Excel.Worksheet ws, List<int> indexes, int numRows, string name, string title, bool percents, bool valueDisplay)
        {
            chart = (Excel.Chart)workbook.Charts.Add(missing, missing, missing, missing);
            chart.Name = name;
            // The range spans the first to the last index, so any columns between them are
            // included even if they are not in the list.
            range = ws.get_Range(columnLetters[indexes[0]] + "1", columnLetters[indexes[indexes.Count - 1]] + (numRows + 1));
            
            if(percents)
            {
                try
                {
                    chart.ChartWizard(range, Excel.XlChartType.xlColumnStacked100, missing, Excel.XlRowCol.xlColumns, missing, missing, missing,
                        missing, missing, missing, missing);
                    if (valueDisplay)
                        chart.ApplyLayout(4, Excel.XlChartType.xlColumnStacked100);
                    else
                        chart.ApplyLayout(3, Excel.XlChartType.xlColumnStacked100);
                }
                catch
                {
                    chart.ChartWizard(range, Excel.XlChartType.xl3DColumn, missing, Excel.XlRowCol.xlColumns, missing, missing, missing,
                        missing, missing, missing, missing);
                }
            }
            else
            {
                try
                {
                    chart.ChartWizard(range, Excel.XlChartType.xlColumnStacked, missing, Excel.XlRowCol.xlColumns, missing, missing, missing,
                       missing, missing, missing, missing);
                    if (valueDisplay)
                        chart.ApplyLayout(4, Excel.XlChartType.xlColumnStacked);
                    else
                        chart.ApplyLayout(3, Excel.XlChartType.xlColumnStacked);
                }
                catch
                {
                    chart.ChartWizard(range, Excel.XlChartType.xl3DColumn, missing, Excel.XlRowCol.xlColumns, missing, missing, missing,
                        missing, missing, missing, missing);
                }
                
            }
            chart.HasTitle = true;
            chart.ChartTitle.Text = title;
        }

        /// <summary>
        /// Shows the application.
        /// </summary>
        public void ShowApplication()
        {
            this.app.Visible = true;
        }

        /// <summary>
        /// Saves the file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public void SaveFile(string filename)
        {
            // With no file name given, the name holds the full local date and time, each part
            // zero-padded, so earlier saves are not overwritten.
            app.Save(string.IsNullOrEmpty(filename) ? string.Format("SmartSensorData{0:yyyyMMddHHmmssfff}.xls", DateTime.Now) : filename);
            // Quitting ends the shared instance, so it is dropped and CreateNewWorkBook starts another.
            this.app.Quit();
            app = null;
        }

        private static ExcelManager _instance = new ExcelManager();
    }
}
