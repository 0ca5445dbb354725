using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obdelin.DataExpress
{
    /// <summary>
    /// Represents sensor data, that is sensor id, timestamp, volume, occupancy, etc
    /// </summary>
    public class SmartSensorData
    {
        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public SmartSensorData()
        {
            // Both lists exist from construction, so ClassData and SpeedBins are never null for
            // readers, even when no format-specific parsing runs.
            ClassData = new List<int>();
            SpeedBins = new List<int>();
        }

        /// <summary>
        /// Constructors Tailored For SS125_141 Files
        /// </summary>
        /// <param name="sensorID"></param>
        /// <param name="hexString"></param>
        /// <param name="fileType"></param>
        public SmartSensorData(string sensorID, string hexString, SSMFileType fileType, bool useUS)
        {
            // Only SS125_141 is decoded here. Any other file type leaves everything but the sensor
            // id, the two lists and the defaults unset.
            this._sensorID = sensorID;
            ClassData = new List<int>();
            SpeedBins = new List<int>();
            if (fileType == SSMFileType.SS125_141)
            {
                // The input is hex text consumed from the front. Each field is cut off after it is
                // read, so the widths below must stay in this exact order. Every two hex digits
                // become one character, so this 16-digit lane field yields 8 characters.
                _laneID = ConvertFromHex(hexString.Substring(0, 16));      //lane id
                hexString = hexString.Remove(0, 16);

                // A 12-digit field gives 6 characters, which are then parsed as decimal text.
                // Non-numeric content throws FormatException.
                _volume = int.Parse(ConvertFromHex(hexString.Substring(0, 12)));      //volume
                hexString = hexString.Remove(0, 12);

                // Occupancy, speed and speed85 are each 10 hex digits, so each is 5 characters of
                // numeric text.
                _occupancy = double.Parse(ConvertFromHex(hexString.Substring(0, 10)));    //occupancy
                hexString = hexString.Remove(0, 10);

                _speed = double.Parse(ConvertFromHex(hexString.Substring(0, 10)));        //speed
                hexString = hexString.Remove(0, 10);

                _speed85 = double.Parse(ConvertFromHex(hexString.Substring(0, 10)));      //speed 85
                hexString = hexString.Remove(0, 10);

                // There are eight class counts, each 4 hex digits, so each count is 2 characters
                // and can hold values up to 99.
                for (int i = 0; i < 8; i++)                                                 //class data (8 classes)
                {
                    _classData.Add(Int32.Parse(ConvertFromHex(hexString.Substring(0, 4))));
                    hexString = hexString.Remove(0, 4);
                }
                _headway = double.Parse(ConvertFromHex(hexString.Substring(0, 14)));  //headway
                hexString = hexString.Remove(0, 14);
                _gap = double.Parse(ConvertFromHex(hexString.Substring(0, 14)));      //gap
                hexString = hexString.Remove(0, 14);
                // The 38-digit timestamp is 19 characters of date text, parsed with the current
                // culture's rules.
                _timestamp = DateTime.Parse(ConvertFromHex(hexString.Substring(0, 38)));     //timestamp
                hexString = hexString.Remove(0, 38);
                _interval = int.Parse(ConvertFromHex(hexString.Substring(0, 14)));    //interval
                hexString = hexString.Remove(0, 14);
                // Fifteen speed bins follow, each 8 hex digits, so each bin is 4 characters of
                // text.
                for (int i = 0; i < 15; i++)                                                //speed bins (15 bins)
                {
                    _speedBins.Add(int.Parse(ConvertFromHex(hexString.Substring(0, 8))));
                    hexString = hexString.Remove(0, 8);
                }
                // The two direction counts close the record. If the string runs short, Substring
                // throws ArgumentOutOfRangeException.
                _correctDirection = int.Parse(ConvertFromHex(hexString.Substring(0, 8)));
                hexString = hexString.Remove(0, 8);
                _wrongDirection = int.Parse(ConvertFromHex(hexString.Substring(0, 8)));
            }
        }

        /// <summary>
        /// Constructor Tailored For CSV Files (SS125/141/SS300/360)
        /// </summary>
        /// <param name="sensorID"></param>
        /// <param name="tokens"></param>
        /// <param name="fileType"></param>
        public SmartSensorData(string sensorID, List<string> tokens, SSMFileType fileType, bool useUS)
        {
            // In this constructor, tokens are read by position through count. Every read must
            // advance it by exactly one field.
            this._sensorID = sensorID;
            ClassData = new List<int>();
            SpeedBins = new List<int>();
            int count = 0;
            List<string> correctTokens = new List<string>();
            foreach (string s in tokens)
            {
                // Commas become dots when the culture name contains "US" or the setting is the
                // exact string "true". This lets decimals like "12,5" parse as 12.5 there. In
                // other cultures the tokens are left untouched.
                if (System.Globalization.CultureInfo.CurrentCulture.Name.IndexOf("US") != -1 ||
                    global::DataExpress.Properties.Settings.Default["EnforceUSDecimals"].ToString() == "true")
                {
                    correctTokens.Add(s.Replace(",", "."));
                }
                else
                {
                    correctTokens.Add(s);
                }
            }

            if (fileType == SSMFileType.SS125_141)
            {

                // In SS125_141 CSV rows the timestamp comes first. The other file types place it
                // later, after the class fields.
                this._timestamp = DateTime.Parse(correctTokens[count++]);
                this._laneID = correctTokens[count++];
                this._volume = int.Parse(correctTokens[count++]);
                this._speed = double.Parse(correctTokens[count++]);
                this._occupancy = double.Parse(correctTokens[count++]);
                int sum = 0;
                for (int i = 0; i < 2; i++) //moto vs other ss125 bins
                {
                    // The two tokens are read as percentages of volume, and truncation turns them
                    // into counts. Example: volume 37 and 12.5% gives (int)4.625, which is 4.
                    double percent = double.Parse(correctTokens[count++]);
                    int value = (int)(percent * _volume / 100);
                    sum += value;
                    this._classData.Add(value);
                }
                // The third class absorbs the rounding remainder, so the three classes always sum
                // to the volume. Example: volume 37 with 4 and 20 gives 13.
                this._classData.Add(_volume - sum);
            }
            else      //we're handling a ss141, ss300, or ss360 file
            {
                this._laneID = correctTokens[count++];
                this._volume = int.Parse(correctTokens[count++]);
                this._occupancy = double.Parse(correctTokens[count++]);
                this._speed = double.Parse(correctTokens[count++]);
                this._speed85 = double.Parse(correctTokens[count++]);
                for (int i = 0; i < 8; i++)
                {
                    //skip missing data
                    if (correctTokens[count].IndexOf("-") == -1)
                    {
                        this._classData.Add(int.Parse(correctTokens[count]));
                    }
                    count++;
                }
                this._headway = double.Parse(correctTokens[count++]);
                this._gap = double.Parse(correctTokens[count++]);
                this._timestamp = DateTime.Parse(correctTokens[count++]);
                // Speed bins follow the same rule as classes: missing tokens are dropped, so the
                // list can be shorter than 15.
                for (int i = 0; i < 15; i++)
                {
                    //skip missing data
                    if (correctTokens[count].IndexOf("-") == -1)
                    {
                        this._speedBins.Add(int.Parse(correctTokens[count]));
                    }
                    count++;
                }
                // A missing direction value becomes -1. Its "-" token is still passed over, so the
                // wrong-direction check reads the next token.
                if (correctTokens[count].IndexOf("-") == -1)
                {
                    this._correctDirection = int.Parse(correctTokens[count++]);
                }
                else
                {
                    this._correctDirection = -1;
                    count++;
                }
                if (correctTokens[count].IndexOf("-") == -1)
                {
                    this._wrongDirection = int.Parse(correctTokens[count++]);
                }
                else
                {
                    this._wrongDirection = -1;
                }
           }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Converts a hex string into an ordinary string
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        private string ConvertFromHex(string hex)
        {
            // Each pair of hex digits becomes one character. A trailing odd digit is ignored, so
            // "414" yields just "A".
            StringBuilder sb = new StringBuilder();
            while (hex.Length > 1)
            {
                int num = Convert.ToInt32(hex.Substring(0, 2), 16);
                sb.Append(Char.ConvertFromUtf32(num));
                hex = hex.Remove(0, 2);
            }
            return sb.ToString();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Property For Sensor ID
        /// </summary>
        public string SensorID
        {
            get { return _sensorID; }
            set { _sensorID = value; }
        }

        /// <summary>
        /// Property For Speed
        /// </summary>
        public double Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }

        /// <summary>
        /// Property For Volume
        /// </summary>
        public int Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }

        /// <summary>
        /// Property For Occupancy
        /// </summary>
        public double Occupancy
        {
            get { return _occupancy; }
            set { _occupancy = value; }
        }

        /// <summary>
        /// Property For Speed85
        /// </summary>
        public double Speed85
        {
            get { return _speed85; }
            set { _speed85 = value; }
        }

        /// <summary>
        /// Property For Class Data
        /// </summary>
        public List<int> ClassData
        {
            get { return _classData; }
            set { _classData = value; }
        }

        /// <summary>
        /// Property For Headway
        /// </summary>
        public double Headway
        {
            get { return _headway; }
            set { _headway = value; }
        }

        /// <summary>
        /// Property For Gap
        /// </summary>
        public double Gap
        {
            get { return _gap; }
            set { _gap = value; }
        }

        /// <summary>
        /// Property For Speed Bins
        /// </summary>
        public List<int> SpeedBins
        {
            get { return _speedBins; }
            set { _speedBins = value; }
        }

        /// <summary>
        /// Property For Lane ID
        /// </summary>
        public string LaneID
        {
            get { return _laneID; }
            set { _laneID = value; }
        }

        /// <summary>
        /// Property For Timestamp
        /// </summary>
        public DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        /// <summary>
        /// Property For Correct Directionality
        /// </summary>
        public int CorrectDirection
        {
            get { return _correctDirection; }
            set { _correctDirection = value; }
        }

        /// <summary>
        /// Property For Wrong Directionality
        /// </summary>
        public int WrongDirection
        {
            get { return _wrongDirection; }
            set { _wrongDirection = value; }
        }

        /// <summary>
        /// Property For Interval
        /// </summary>
        public int Interval
        {
            get { return _interval; }
            set { _interval = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets The Class Data As A List Of Percentages
        /// </summary>
        /// <returns></returns>
        public List<double> GetClassesAsPercents()
        {
            List<double> values = new List<double>();
            // Zero volume returns a zero for each entry instead of dividing by zero. The list
            // length always matches the source list.
            if (Volume == 0)
            {
                foreach (int i in _classData)
                {
                    values.Add(0);
                }
            }
            else
            {
                foreach (int i in _classData)
                {
                    // These are fractions in 0..1, not values multiplied by 100. Example: 5 of 20
                    // gives 0.25.
                    values.Add((double)i / _volume);
                }
            }
            return values;
        }

        /// <summary>
        /// Gets The Speed Bin Data As A List Of Percentages
        /// </summary>
        /// <returns></returns>
        public List<double> GetSpeedBinsAsPercents()
        {
            List<double> values = new List<double>();
            if (Volume == 0)
            {
                foreach (int i in _speedBins)
                {
                    values.Add(0);
                }
            }
            else
            {
                foreach (int i in _speedBins)
                {
                    values.Add((double)i / _volume);
                }
            }
            return values;
        }

        /// <summary>
        /// Averages the values by volume
        /// </summary>
        public void AverageByVolume()
        {
            // This expects the fields to hold volume-weighted sums. Each call divides again, so it
            // must run only once per aggregate. At zero volume the values are left as they are.
            if (Volume > 0)
            {
                Occupancy /= Volume;
                Speed /= Volume;
                Speed85 /= Volume;
                Headway /= Volume;
                Gap /= Volume;
            }
        }
        #endregion
        #region Variables

        private string _sensorID;  //sensor id

        private string _laneID;  //lane id
        private DateTime _timestamp;  //date time object
        private double _speed;  //speed
        private int _volume;  //volume
        private double _occupancy;  //occupancy
        private double _speed85;  //speed85
        private List<int> _classData;  //class data list
        private double _headway;  //headway
        private double _gap;  //gap

        private int _interval;  //interval
        private List<int> _speedBins;  //speed bins list

        /// <summary>
        /// These hold -1 when the CSV field was missing. In binary files they are the parsed
        /// counts.
        /// </summary>
        private int _correctDirection;
        private int _wrongDirection;
        #endregion

    }

}
