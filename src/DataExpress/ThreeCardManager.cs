/*
 * ThreeCardManager exports traffic data to files. For the three-card file, Create3CardFile first
 * asks for a file name and state in a dialog, then CreateDailyTables sums SmartSensorData volumes
 * into 24 hourly totals per sensor and day (and per lane if chosen), and each total set becomes
 * one fixed-width 141-character ASCII line. CreateTextFile writes a DataTable as delimited text,
 * with an optional header, a chosen separator and, when useUS is false, decimal commas. Both
 * exports show a message box and return false on cancel, an empty file name or an exception. Both
 * also advance the caller's progress bar one step per record or line, up to its Maximum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Obdelin.DataExpress;
using System.Data;
using Telerik.WinControls.UI;
using System.IO;

namespace DataExpress
{
    /// <summary>
    /// Writes Out 3 Card Files Given A List Of SmartSensorData Objects
    /// </summary>
    public class ThreeCardManager
    {
        #region Constructors

        /// <summary>
        /// Default Instance Constructor
        /// </summary>
        public ThreeCardManager() { }

        /// <summary>
        /// Singleton Pattern Instance Variable
        /// </summary>
        private static ThreeCardManager _instance = new ThreeCardManager();

        /// <summary>
        /// Singleton Pattern
        /// </summary>
        public static ThreeCardManager Instance
        {
            // The class keeps no instance state, so this shared instance and any instance made
            // with the public constructor behave the same.
            get { return _instance; }
        }

        #endregion

        #region 3 Card Methods

        /// <summary>
        /// Creates The Daily Tables Of Data Needed For The Three Card Out put File
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="useLaneFormat"></param>
        /// <returns></returns>
        public Dictionary<String, int[]> CreateDailyTables(List<SmartSensorData> dataList, bool useLaneFormat, RadProgressBar progressBar)
        {
            // Maps a text key of sensor, date and optional lane to 24 slots; slot h holds the
            // summed Volume of every record whose Timestamp hour is h.
            Dictionary<String, int[]> counters = new Dictionary<string, int[]>();
            
            string sensorID, shortDate, laneID, key;
            int[] volumes;

            foreach (SmartSensorData data in dataList)
            {
                // The sensor ID always ends up exactly six characters long: "42" becomes "000042"
                // and "1234567" becomes "123456". IDs that differ only after the sixth character
                // therefore share one key.
                sensorID = "000000";
                if (data.SensorID.Length < 6)
                {
                    sensorID = data.SensorID.PadLeft(6,'0');
                }
                else { sensorID = data.SensorID.Substring(0, 6); }

                DateTime date = data.Timestamp;
                // ToShortDateString follows the current culture, and Create3CardFile reads it back
                // with DateTime.Parse, so both steps must run under the same culture.
                shortDate = date.ToShortDateString();

                if (string.IsNullOrEmpty(data.LaneID))
                {
                    // Records without a lane are grouped under lane "0".
                    laneID = "0";
                }
                else { laneID = data.LaneID; }


                if (useLaneFormat)
                {
                    // Parts are joined with '$' because Create3CardFile splits the key on '$' and
                    // reads sensor, date and lane back by position, e.g. "000042$<short date>$2".
                    key = String.Format("{0}${1}${2}", sensorID, shortDate, laneID);
                }
                else { key = String.Format("{0}${1}", sensorID, shortDate); }

                // Without lane format, every lane of a sensor on one day adds into the same
                // 24-slot array.
                if (counters.ContainsKey(key)) { volumes = counters[key]; }
                else { volumes = new int[24]; }

                // Example: a record stamped 14:45 with Volume 30 adds 30 to volumes[14].
                volumes[data.Timestamp.Hour] += data.Volume;
                // A new array has to be stored here; an existing one is already in the dictionary
                // and was changed in place.
                counters[key] = volumes;

                // keep track of progress
                if (progressBar != null && progressBar.Value1 < progressBar.Maximum)
                {
                    // The same bar keeps counting in Create3CardFile's write loop, one step per
                    // output line, and stops rising once it reaches Maximum.
                    progressBar.Value1++;
                    progressBar.Refresh();
                }
            }

            return counters;
        }

        /// <summary>
        /// Creates A 3 Card Output File From The GiveN Data List Of SmartSensorData Objects
        /// </summary>
        /// <param name="dataList"></param>
        /// <returns>False when the file was not written: cancelled, an invalid name or an error.</returns>
        public bool Create3CardFile(List<SmartSensorData> dataList, List<string> lanes, RadProgressBar progressBar)
        {
            ThreeCardSettingsForm form = new ThreeCardSettingsForm();
            DialogResult result = form.ShowDialog();

            // Only Cancel stops the export; any other dialog result goes on to read the file name.
            if (result == DialogResult.Cancel) { return false; }

            string path = form.FileName;

            if (path == null || path.Trim().Length == 0) 
            {
                MessageBox.Show("Invalid File Name -- File Cannot Be Created...");
                return false; 
            }

            // A state name that is unknown or not selected gives "00", so the two characters read
            // for columns 1 and 2 always exist.
            string stateCode = GetStateCode(form.SelectedState);


            Dictionary<string, int[]> counters;
            // The lane format choice from the dialog decides whether keys carry a third, lane
            // part.
            try { counters = CreateDailyTables(dataList, form.UseLaneFormat, progressBar); }
            catch (Exception exception)
            {
                MessageBox.Show("ERROR: Could Not Create Data Table: " + exception.Message);
                return false;
            }

            StreamWriter writer = null;
            try
            {
                // The false argument overwrites an existing file. Encoding.ASCII turns any
                // non-ASCII character into '?'.
                writer = new StreamWriter(path, false, Encoding.ASCII);
                // Dictionary enumeration order is not guaranteed, so the lines are not sorted by
                // sensor or date.
                foreach (string key in counters.Keys)
                {
                    string[] parts = key.Split(new char[] { '$' });
                    string sensorID = parts[0];
                    DateTime date = DateTime.Parse(parts[1]);

                    int laneNum = 0;

                    // Only keys built with lane format have a third part.
                    if (parts.Length > 2)
                    {
                        string lane = parts[2];
                        // The lane number is the one-based position of the lane's text in lanes,
                        // since 0 stands for all lanes. An unmatched lane falls back to 0.
                        for (int i = 0; i < lanes.Count; i++)
                        {
                            if (lanes[i] == lane)
                            {
                                laneNum = i + 1;
                                break;
                            }
                        }
                    }

                    // Column layout: 0 '3'; 1-2 state code; 3-4 "01"; 5-10 sensor ID; 11 '1'; 12
                    // lane digit; 13-18 year, month and day as two digits each; 19 weekday; 20-139
                    // twenty-four five-character hourly volumes; 140 '0'.
                    char[] line = new char[141];
                    line[0] = '3';
                    line[1] = stateCode[0];
                    line[2] = stateCode[1];
                    line[3] = '0';
                    line[4] = '1';
                    line[5] = sensorID[0];
                    line[6] = sensorID[1];
                    line[7] = sensorID[2];
                    line[8] = sensorID[3];
                    line[9] = sensorID[4];
                    line[10] = sensorID[5];
                    line[11] = '1';
                    // Only the first digit is written, so a lane number of 10 or more shows up as
                    // '1'.
                    line[12] = laneNum.ToString()[0];


                    //write out the date data

                    string dateString = date.Year.ToString().Substring(2, 2);
                    // The year field holds the last two digits of the four-digit year.
                    line[13] = dateString[0];
                    line[14] = dateString[1];
                    dateString = date.Month.ToString();
                    // Single-digit months are zero-padded, e.g. 7 becomes "07"; the day is padded
                    // the same way below.
                    if (dateString.Length == 1) { dateString = dateString.Insert(0, "0"); }
                    line[15] = dateString[0];
                    line[16] = dateString[1];
                    dateString = date.Day.ToString();
                    if (dateString.Length == 1) { dateString = dateString.Insert(0, "0"); }
                    line[17] = dateString[0];
                    line[18] = dateString[1];
                    // Weekdays are numbered from Sunday = 1 to Saturday = 7.
                    if (date.DayOfWeek == DayOfWeek.Sunday) { line[19] = '1'; }
                    else if (date.DayOfWeek == DayOfWeek.Monday) { line[19] = '2'; }
                    else if (date.DayOfWeek == DayOfWeek.Tuesday) { line[19] = '3'; }
                    else if (date.DayOfWeek == DayOfWeek.Wednesday) { line[19] = '4'; }
                    else if (date.DayOfWeek == DayOfWeek.Thursday) { line[19] = '5'; }
                    else if (date.DayOfWeek == DayOfWeek.Friday) { line[19] = '6'; }
                    else if (date.DayOfWeek == DayOfWeek.Saturday) { line[19] = '7'; }

                    // Twenty-four fields of five characters start at column 20 and fill columns 20
                    // to 139.
                    int counter = 20;
                    int[] values = counters[key];
                    for (int i = 0; i < 24; i++)
                    {
                        string field = values[i].ToString();
                        // A total of exactly -1 is written right-aligned with spaces, as "   -1".
                        // Any other total is zero-padded, e.g. 37 becomes "00037". A total of six
                        // or more digits has only its first five copied.
                        if (values[i] == -1) { field = "   -1"; }
                        else { field = field.PadLeft(5, '0'); }
                        line[counter++] = field[0];
                        line[counter++] = field[1];
                        line[counter++] = field[2];
                        line[counter++] = field[3];
                        line[counter++] = field[4];
                    }
                    line[140] = '0';

                    // WriteLine(char[]) writes all 141 characters, then a line break.
                    writer.WriteLine(line);

                    // keep track of progress
                    if (progressBar != null && progressBar.Value1 < progressBar.Maximum)
                    {
                        progressBar.Value1++;
                        progressBar.Refresh();
                    }
                }
            }
            catch (Exception exception)
            { MessageBox.Show("ERROR: Could Not Create 3Card File -- " + exception.Message); return false; }
            finally
            {
                // The writer is flushed and closed on success and on error alike; after an error,
                // the lines already written stay in the file.
                if (writer != null) { writer.Flush(); writer.Close(); }
            }
            return true;
        }

        /// <summary>
        /// Gets the code of the state
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private string GetStateCode(string state)
        {
            // Names must match exactly, including case and spacing, so "alabama" or "Washington
            // D.C." falls through to "00".
            switch (state)
            {
                case "Alabama":
                { return "01"; }
                case "Alaska":
                { return "02"; }
                case "Arizona":
                { return "04"; }
                case "Arkansas":
                { return "05"; }
                case "California":
                { return "06"; }
                case "Colorado":
                { return "08"; }
                case "Connecticut":
                { return "09"; }
                case "Delaware":
                { return "10"; }
                case "Washington DC":
                { return "11"; }
                case "Florida":
                { return "12"; }
                case "Georgia":
                { return "13"; }
                case "Hawaii":
                { return "15"; }
                case "Idaho":
                { return "16"; }
                case "Illinois":
                { return "17"; }
                case "Indiana":
                { return "18"; }
                case "Iowa":
                { return "19"; }
                case "Kansas":
                { return "20"; }
                case "Kentucky":
                { return "21"; }
                case "Louisiana":
                { return "22"; }
                case "Maine":
                { return "23"; }
                case "Maryland":
                { return "24"; }
                case "Massachusetts":
                { return "25"; }
                case "Michigan":
                { return "26"; }
                case "Minnesota":
                { return "27"; }
                case "Mississippi":
                { return "28"; }
                case "Missouri":
                { return "29"; }
                case "Montana":
                { return "30"; }
                case "Nebraska":
                { return "31"; }
                case "Nevada":
                { return "32"; }
                case "New Hampshire":
                { return "33"; }
                case "New Jersey":
                { return "34"; }
                case "New Mexico":
                { return "35"; }
                case "New York":
                { return "36"; }
                case "North Carolina":
                { return "37"; }
                case "North Dakota":
                { return "38"; }
                case "Ohio":
                { return "39"; }
                case "Oklahoma":
                { return "40"; }
                case "Oregon":
                { return "41"; }
                case "Pennsylvania":
                { return "42"; }
                case "Rhode Island":
                { return "44"; }
                case "South Carolina":
                { return "45"; }
                case "South Dakota":
                { return "46"; }
                case "Tennessee":
                { return "47"; }
                case "Texas":
                { return "48"; }
                case "Utah":
                { return "49"; }
                case "Vermont":
                { return "50"; }
                case "Virginia":
                { return "51"; }
                case "Washington":
                { return "53"; }
                case "West Virginia":
                { return "54"; }
                case "Wisconsin":
                { return "55"; }
                case "Wyoming":
                { return "56"; }
                case "Puerto Rico":
                { return "72"; }
            }
            // Also reached for a null state, since a null string matches no case.
            return "00";
        }
        #endregion

        #region Other Export Methods

        /// <summary>
        /// Creates a text file from the given data table
        /// </summary>
        /// <param name="dt"></param>
        /// <returns>False when the file was not written: cancelled, an invalid name or an error.</returns>
        public bool CreateTextFile(DataTable dt, RadProgressBar progressBar, bool useUS)
        {
            // The flow matches Create3CardFile: a settings dialog, then a name check, then the
            // write inside try/finally.
            TextSettingsForm form = new TextSettingsForm();
            DialogResult result = form.ShowDialog();

            if (result == DialogResult.Cancel) { return false; }

            string path = form.FileName;

            if (path == null || path.Trim().Length == 0)
            {
                MessageBox.Show("Invalid File Name -- File Cannot Be Created...");
                return false;
            }

            // The comparison ignores case, so "data.TXT" is kept as it is.
            if (!Path.GetExtension(path).Equals(".txt", StringComparison.OrdinalIgnoreCase))
            {
                // Examples: "data" becomes "data.txt", and "data.csv" becomes "data.csv.txt".
                path += ".txt";
            }

            bool addHeader = form.AddHeader;
            TextExportFormat format = form.TextFormat;
            // Comma is used for any format other than Tab or Semicolon.
            string seperator = ",";
            if(format == TextExportFormat.Tab){ seperator = "\t"; }
            if(format == TextExportFormat.Semicolon){ seperator = ";"; }
            

            StreamWriter writer = null;
            try
            {
                writer = new StreamWriter(path, false, Encoding.ASCII);
                if (addHeader)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (DataColumn column in dt.Columns)
                    {
                        // Hidden columns are left out, as in the Excel export.
                        if (column.ColumnMapping == MappingType.Hidden) { continue; }
                        // A separator goes in before every field except the first.
                        if (sb.ToString().Length > 0) { sb.Append(seperator); }
                        sb.Append(column.ColumnName);
                    }
                    // When every column is hidden, the header is an empty line.
                    writer.WriteLine(sb.ToString());
                }

                foreach (DataRow row in dt.Rows)
                {
                    StringBuilder sb = new StringBuilder();
                    // Fields are counted rather than read off the builder, so an empty first
                    // field still gets its separator.
                    int fields = 0;
                    foreach (DataColumn column in dt.Columns)
                    {
                        if (column.ColumnMapping == MappingType.Hidden) { continue; }
                        // A database null comes back as DBNull, whose text is empty, so it is
                        // written as an empty field.
                        object data = row[column];
                        if (fields++ > 0) { sb.Append(seperator); }
                        // When useUS is false, doubles and percentages get a decimal comma. A
                        // field that then holds the separator is quoted, so it stays one field.
                        if (data is double && !useUS)
                        {
                            // Example with useUS false and a comma separator: the double 3.5
                            // prints as "3.5" under a culture with a decimal point, becomes "3,5",
                            // and is quoted as "\"3,5\"". Under a culture that already prints
                            // "3,5", Replace changes nothing.
                            sb.Append(Quote(data.ToString().Replace(".", ","), seperator));
                        }
                        else if (data.ToString().IndexOf("%") != -1 && !useUS)
                        {
                            // Any value whose text contains "%" is treated as a percentage, e.g.
                            // "12.5%" becomes "12,5%".
                            sb.Append(Quote(data.ToString().Replace(".", ","), seperator));
                        }
                        else { sb.Append(Quote(data.ToString(), seperator)); }
                    }
                    writer.WriteLine(sb.ToString());

                    // keep track of progress
                    if (progressBar != null && progressBar.Value1 < progressBar.Maximum)
                    {
                        // Rows advance the bar one step each, up to its Maximum.
                        progressBar.Value1++;
                        progressBar.Refresh();
                    }
                }

                

            }
            catch (Exception exception)
            { MessageBox.Show("ERROR: Could Not Create Text File -- " + exception.Message); return false; }
            finally
            {
                // Same cleanup as the three-card export: a file that failed partway keeps the rows
                // already written.
                if (writer != null) { writer.Flush(); writer.Close(); }
            }
            return true;
        }

        /// <summary>
        /// Puts quotes around a field that holds the separator
        /// </summary>
        /// <param name="field"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        private static string Quote(string field, string seperator)
        {
            // Quote marks inside the field are left as they are. Example with separator ";": "a;b"
            // becomes "\"a;b\"", while "a,b" is unchanged.
            return field.Contains(seperator) ? "\"" + field + "\"" : field;
        }
        #endregion
    }

}
