namespace Obdelin.DataExpress
{
    /// <summary>
    /// Represents the sensor whose data file is loaded: its id, description and location
    /// </summary>
    public class SmartSensor
    {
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
        /// Property For Description
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Property For Location
        /// </summary>
        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }
        #endregion

        #region Variables

        /// <summary>
        /// No file header sets the id, so it stays empty and the 3Card station pads to "000000".
        /// </summary>
        private string _sensorID = string.Empty;
        private string _description;  //description
        private string _location;  //location
        #endregion
    }
}
