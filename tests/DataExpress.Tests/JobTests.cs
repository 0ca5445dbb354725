/*
 * Drives the program through its menus as a user would, one test per job: loading each input
 * format, hiding columns, showing percentages, merging lanes, aggregating by time, switching the
 * number system and running the Excel, three-card and text exports. Most tests start the main
 * window, load the six-row two-lane sample from the harness, and then check the grid, the bound
 * table, the settings file or the written file. Dialogs are answered by steps queued with Then
 * before the click that opens them. Message box texts are read back from Messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Obdelin.DataExpress;
using Xunit;

namespace DataExpress.Tests
{
    /// <summary>
    /// One test a job of the program, driven from its menus.
    /// </summary>
    public class JobTests : Harness
    {
        /// <summary>
        /// The aggregation span items; the tests expect exactly one of them to be checked at a
        /// time.
        /// </summary>
        private static readonly string[] Spans = { "menuSensorInterval", "menuFive", "menuFifteen", "menuHour", "menuSixHour",
            "menuTwelveHour", "menuDay", "menuWeek", "menuMonth" };

        [Fact]
        public void StartFollowsTheSettingsFileInMenusAndGrid()
        {
            // Volume and Interval are switched off and the span is set to 15 minutes before the
            // window starts, so the menus and the grid loaded later must both follow the file.
            Write("DataExpressSettings.txt", "Volume=False\nInterval=False\nAggregation=15\nNumberSystem=Europe\n");
            var form = Start();
            Assert.False(Item(form, "menuVolume").IsChecked);
            Assert.False(Item(form, "menuInterval").IsChecked);
            Assert.True(Item(form, "menuSpeed").IsChecked);
            Assert.True(Item(form, "menuEurope").IsChecked);
            Assert.Equal(new[] { "menuFifteen" }, Spans.Where(s => Item(form, s).IsChecked));

            Load(form, TwoLanes());
            Assert.False(Grid(form).MasterTemplate.Columns["Volume"].IsVisible);
            Assert.False(Grid(form).MasterTemplate.Columns["Interval"].IsVisible);
            Assert.True(Grid(form).MasterTemplate.Columns["Speed"].IsVisible);
            // With 15-minute buckets the six rows become four: each lane's 08:00 and 08:05
            // readings fall into the 08:00 bucket, and its 08:20 reading falls into the 08:15
            // bucket.
            Assert.Equal(4, Table(form).Rows.Count);
        }

        [Fact]
        public void LoadFileReadsEachFormatAndRefusesOthers()
        {
            var form = Start();
            Load(form, TwoLanes());
            // Without aggregation each data line becomes one row, six in all.
            Assert.Equal(6, Grid(form).Rows.Count);
            // The location from the header comes first, then the description.
            Assert.Equal("Mile 12 / Main St NB", ((TextBox)Field(form, "txtSensor")).Text);

            // A line that starts with the timestamp is read as another format; the expected class
            // counts 4, 7 and 26 add up to the volume of 37.
            Load(form, Write("141.txt", "# NOTES: counts #\n2026-03-02 08:00:00  1  37  55.5  6.5  12.5  20.0\n"));
            var record = ((List<SmartSensorData>)Field(form, "_rawData")).Single();
            Assert.Equal(new[] { 37.0, 55.5, 6.5 }, new[] { record.Volume, record.Speed, record.Occupancy });
            Assert.Equal(new[] { 4, 7, 26 }, record.ClassData);

            // The fixed-width fields are joined into one string, and each character is written as
            // two uppercase hex digits of its code, so the file holds one line of hex text.
            string hex = string.Concat(("00000002" + "000012" + "006.5" + "055.5" + "060.0" + "0102030405060708" + "00002.5" + "00001.5"
                + "2026-03-02 08:00:00" + "0000060" + string.Concat(Enumerable.Repeat("0001", 15)) + "0009" + "0001").Select(c => ((int)c).ToString("X2")));
            Load(form, Write("hex.txt", "# NOTES: hex #\n" + hex + "\n"));
            record = ((List<SmartSensorData>)Field(form, "_rawData")).Single();
            Assert.Equal("00000002", record.LaneID);
            Assert.Equal(new[] { 12.0, 6.5, 55.5, 60.0, 2.5, 1.5, 60, 9, 1 }, new[] { record.Volume, record.Occupancy, record.Speed,
                record.Speed85, record.Headway, record.Gap, record.Interval, record.CorrectDirection, record.WrongDirection });
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, record.ClassData);
            Assert.Equal(new DateTime(2026, 3, 2, 8, 0, 0), record.Timestamp);

            // The header here uses pipes and has only a description, so the sensor box shows an
            // empty location before the slash.
            Load(form, Write("105.txt", "| DESCRIPTION: Bridge |\n" + Line("1", 7, "45.0", "09:00:00") + "\n"));
            Assert.Equal(7, Table(form).Rows[0]["Volume"]);
            Assert.Equal(" / Bridge", ((TextBox)Field(form, "txtSensor")).Text);

            // A line that fits no format raises a message box, which the harness records and
            // answers.
            Load(form, Write("bad.txt", "not  a  data  line\n"));
            Assert.Equal("This file could not be parsed -- incorrect format...", Messages.Last());
        }

        [Fact]
        public void ColumnItemHidesTheColumnAndSavesTheChoice()
        {
            var form = Start();
            Load(form, TwoLanes());
            Click(form, "menuVolume");
            Assert.False(Grid(form).MasterTemplate.Columns["Volume"].IsVisible);
            // The settings file lands in the test folder, because the harness makes that folder
            // the current directory.
            Assert.Contains("Volume=False", File.ReadAllLines("DataExpressSettings.txt"));
        }

        [Fact]
        public void DisplayTurnsClassAndSpeedBinCellsIntoPercentages()
        {
            var form = Start();
            Load(form, TwoLanes());
            // Percentages are taken of the row's volume: lane 1 at 08:00 has 3 in class 1 and 1 in
            // speed bin 1 out of 10, giving 30.0% and 10.0%.
            Assert.Equal("30.0%", Table(form).Rows[0]["Class1"]);
            Assert.Equal("10.0%", Table(form).Rows[0]["Speed1"]);
            // Each toggle switches its group of cells back to raw counts.
            Click(form, "menuShowClass");
            Click(form, "menuShowSpeed");
            Assert.Equal("3", Table(form).Rows[0]["Class1"]);
            Assert.Equal("1", Table(form).Rows[0]["Speed1"]);
        }

        [Fact]
        public void LanesMergeIntoAllRowsAndAnUncheckedLaneLeaves()
        {
            var form = Start();
            Load(form, TwoLanes());
            Click(form, "menuShowLanes");
            // Merging sums the lanes per timestamp, so the 08:00 row holds 10 + 15 = 25, and the
            // lane column is hidden.
            Assert.False(Grid(form).MasterTemplate.Columns["Lane"].IsVisible);
            Assert.Equal(new[] { "ALL", "ALL", "ALL" }, Table(form).Rows.Cast<System.Data.DataRow>().Select(r => r["Lane"]));
            Assert.Equal(25, Table(form).Rows[0]["Volume"]);

            // Merging is turned off again before the third item of the lanes menu is clicked;
            // after that, only lane 1's rows remain.
            Click(form, "menuShowLanes");
            ((ToolStripItem)Item(form, "menuLanes").Items[2]).PerformClick();
            Assert.Equal(new[] { "1", "1", "1" }, Table(form).Rows.Cast<System.Data.DataRow>().Select(r => r["Lane"]));
        }

        [Fact]
        public void AggregationRegroupsIntoBucketsWithOneSpanChecked()
        {
            var form = Start();
            Load(form, TwoLanes("3  2  -  -  -  -  -  -"));
            Click(form, "menuFifteen");
            Assert.Equal(new[] { "menuFifteen" }, Spans.Where(s => Item(form, s).IsChecked));
            Assert.Contains("Aggregation=15", File.ReadAllLines("DataExpressSettings.txt"));
            var rows = Table(form).Rows;
            Assert.Equal(4, rows.Count);
            // rows[2] is lane 1's second bucket, labelled by its start, 08:15, although its only
            // reading is at 08:20.
            Assert.Equal(new DateTime(2026, 3, 2, 8, 15, 0), rows[2]["Time"]);
            Assert.Equal(30, rows[0]["Volume"]);
            // Speed is weighted by volume: (10 × 50.5 + 20 × 60.5) / 30 = 57.17, shown as 57.2.
            // Class 1 is (3 + 3) / 30 = 20.0%.
            Assert.Equal(57.2, rows[0]["Speed"]);
            Assert.Equal("20.0%", rows[0]["Class1"]);

            Click(form, "menuMonth");
            // A month span leaves one row per lane, and lane 1 sums 10 + 20 + 30 = 60.
            Assert.Equal(2, Table(form).Rows.Count);
            Assert.Equal(60, Table(form).Rows[0]["Volume"]);
        }

        [Fact]
        public void ExcelSaveToDiskWritesTheVisibleColumnsLaneSheetsAndCheckedCharts()
        {
            var form = Start();
            Load(form, TwoLanes());
            // The occupancy chart and the Speed85 column start switched on, so these clicks turn
            // them off, as the later asserts show.
            Click(form, "menuOccupancyChart");
            Click(form, "menuSpeed85");
            Click(form, "radMenuItem9");
            // The file name is the fixed prefix followed by seventeen digits.
            Assert.Matches(@"SmartSensorData\d{17}\.xls$", Directory.GetFiles(Dir, "*.xls").Single());
            string book = Saved("SmartSensorData*.xls");
            // Speed85 is missing between Occupancy and Headway because it was hidden.
            Assert.Contains("Sheet: SmartSensorData\nTime\tLane\tVolume\tSpeed\tOccupancy\tHeadway\t", book.Replace("\r", ""));
            // Each lane gets its own sheet, named by its lane.
            Assert.Contains("Sheet: 2\n", book.Replace("\r", ""));
            // The chart source A1:C4 runs down over a header row and three timestamps, and across
            // over a time column plus one column per lane.
            Assert.Contains("Chart: Volume By Lane Chart; type xlXYScatterSmoothNoMarkers; source 'Volume Data'!A1:C4; x values 'Volume Data'!A2:A4", book);
            Assert.DoesNotContain("Occupancy By Lane Chart", book);
            Assert.Contains("Speed By Lane Chart", book);

            // Showing Speed85 again puts it back in the sheet, right after Occupancy.
            Click(form, "menuSpeed85");
            Click(form, "radMenuItem9");
            Assert.Contains("\tOccupancy\tSpeed85\tHeadway\t", Saved("SmartSensorData*.xls"));
        }

        [Fact]
        public void ExcelOpenFileImmediatelyShowsTheWorkbook()
        {
            var form = Start();
            Load(form, TwoLanes());
            // Console output is captured only during the click and is restored in finally, so a
            // failing click cannot leave later tests writing into this buffer.
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                Click(form, "radMenuItem8");
            }
            finally
            {
                Console.SetOut(console);
            }
            // The test expects the shown workbook's sheet names to appear in that captured output.
            Assert.Contains("Sheet: SmartSensorData", output.ToString());
            Assert.Contains("Sheet: Speed Data", output.ToString());
        }

        [Fact]
        public void EuropeNumberSystemShowsDecimalCommas()
        {
            var form = Start();
            Load(form, TwoLanes());
            // Choosing Europe clears the US item, so the two act as a pair.
            Click(form, "menuEurope");
            Assert.False(Item(form, "menuUS").IsChecked);
            // Both the grid's formatted speed and the percentage text in the table switch to a
            // decimal comma.
            Assert.Equal("50,5", Grid(form).Rows[0].Cells["Speed"].FormattedValue);
            Assert.Equal("30,0%", Table(form).Rows[0]["Class1"]);
        }

        [Fact]
        public void ThreeCardWritesHourlyVolumesPerLaneAndRefusesAnEmptyName()
        {
            var form = Start();
            Load(form, TwoLanes());
            // The step fills the three-card dialog by control name and closes it with OK.
            Then(f => { Fill(f, "txtFileName", "card.dat"); Fill(f, "cmbState", "Ohio"); Fill(f, "chkLaneFormat", true); f.DialogResult = DialogResult.OK; });
            Click(form, "menu3Card");
            // Each line holds 24 five-digit hourly volumes and a final digit. Only hour 08 is
            // filled, so eight zero fields come before it and fifteen after.
            string hours = string.Concat(Enumerable.Repeat("00000", 8)) + "{0}" + string.Concat(Enumerable.Repeat("00000", 15)) + "0";
            // Hour 08 sums each lane's three readings: 10 + 20 + 30 = 60 for lane 1 and 15 + 5 +
            // 25 = 45 for lane 2. The two lines differ only in the lane digit and that field.
            Assert.Equal(new[] { "339010000001" + "1" + "2603022" + string.Format(hours, "00060"), "339010000001" + "2" + "2603022" + string.Format(hours, "00045") },
                File.ReadAllLines("card.dat"));

            // A blank name is refused with a message, and no file is written.
            Then(f => { Fill(f, "txtFileName", " "); f.DialogResult = DialogResult.OK; });
            Click(form, "menu3Card");
            Assert.Equal("Invalid File Name -- File Cannot Be Created...", Messages.Last());
        }

        [Fact]
        public void TextWritesTheVisibleColumnsWithTheChosenDelimiter()
        {
            var form = Start();
            // With no file loaded, this click raises no success message, as the count of three at
            // the end shows.
            Click(form, "menuText");
            Load(form, TwoLanes());
            Click(form, "menuVolume");
            // Volume is hidden and the grid is sorted by speed, descending, so the export can be
            // checked against both changes.
            Grid(form).Sort(Grid(form).Columns["Speed"], System.ComponentModel.ListSortDirection.Descending);
            Then(f => { Fill(f, "txtFileName", "out"); Fill(f, "chkHeader", true); f.DialogResult = DialogResult.OK; });
            Click(form, "menuText");
            string[] lines = File.ReadAllLines("out.txt");
            Assert.StartsWith("Time,Lane,Speed,Occupancy,", lines[0]);
            // The file holds a header and the six rows, and every line has the same 33 fields.
            Assert.Equal(7, lines.Length);
            Assert.All(lines, l => Assert.Equal(33, l.Split(',').Length));
            // The first data row is the fastest one, lane 1 at 70.5, so the export follows the
            // grid's sort order.
            Assert.Contains(",1,70.5,", lines[1]);
            // The third data row is lane 1 at 50.5, whose class 1 reads 30.0%.
            Assert.Contains(",30.0%,", lines[3]);

            Click(form, "menuVolume");
            Then(f => { Fill(f, "txtFileName", "tab.txt"); Fill(f, "chkHeader", true); Fill(f, "rdoTab", true); f.DialogResult = DialogResult.OK; });
            Click(form, "menuText");
            Assert.StartsWith("Time\tLane\tVolume\tSpeed\t", File.ReadAllLines("tab.txt")[0]);

            Click(form, "menuEurope");
            Then(f => { Fill(f, "txtFileName", "eu.txt"); f.DialogResult = DialogResult.OK; });
            Click(form, "menuText");
            // Without the header box the first line is data. Values that hold a decimal comma are
            // quoted so they are not split at the comma delimiter.
            Assert.Contains(",1,10,\"50,5\",\"5,5\",60,\"2,5\",\"1,5\",0,\"30,0%\",", File.ReadAllLines("eu.txt")[0]);

            // Cancelling writes nothing and shows no success message, so the count stays at the
            // three earlier exports.
            Then(f => f.DialogResult = DialogResult.Cancel);
            Click(form, "menuText");
            Assert.Equal(3, Messages.Count(m => m == "Text File Created Successfully!"));
        }
    }
}
