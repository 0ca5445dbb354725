using System;
using System.Collections.Generic;
using System.IO;
using System.Configuration;

namespace Obdelin.DataExpress
{
    public class UserSettingsManager
    {
        private Dictionary<string, string> _settings;

        private UserSettingsManager()
        {
            _settings = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static UserSettingsManager Instance
        {
            get { return _instance; }
        }


        /// <summary>
        /// Loads the settings.
        /// </summary>
        public void LoadSettings()
        {
            string settingfile = ConfigurationManager.AppSettings["UserSettingsFile"];
            
            StreamReader reader = null;
            try
            {
                reader = new StreamReader(settingfile);
                string nextLine = "";
                // Reading stops at the first blank line. A line without '=' throws, and defaults
                // are then loaded over whatever was already read.
                while ((nextLine = reader.ReadLine()) != null)
                {
                    if (string.IsNullOrEmpty(nextLine)) { break; }
                    // Split on the first '=' only, so a value may hold '=' itself.
                    string[] lineItems = nextLine.Split(new char[] { '=' }, 2);
                    _settings[lineItems[0]] = lineItems[1];
                }
            }
            catch (Exception)
            {
                // The file is not written back here. Defaults persist only once a setter calls
                // SaveSettings.
                this.SetDefaults();
            }
            finally
            {
                // The reader is closed on error too, so the file is not left locked.
                if (reader != null) { reader.Close(); }
            }
        }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        private void SaveSettings()
        {
            string settingfile = ConfigurationManager.AppSettings["UserSettingsFile"];
            try
            {
                // Every set call rewrites the whole file. Write failures are ignored and the
                // values stay in memory only.
                StreamWriter writer = new StreamWriter(settingfile);
                foreach (string key in _settings.Keys)
                {
                    writer.WriteLine(string.Format("{0}={1}", key, _settings[key]));
                }
                writer.Flush();
                writer.Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Sets the defaults.
        /// </summary>
        private void SetDefaults()
        {
            _settings["Volume"] = "True";
            _settings["Speed"] = "True";
            _settings["Occupancy"] = "True";
            _settings["Speed85"] = "True";
            _settings["Headway"] = "True";
            _settings["Gap"] = "True";
            _settings["Class"] = "True";
            _settings["SpeedBins"] = "True";
            _settings["Direction"] = "True";
            _settings["Class%"] = "True";
            _settings["Speed%"] = "True";
            _settings["Aggregation"] = "Sensor";
            _settings["Lanes"] = "True";
            _settings["VolumeChart"] = "True";
            _settings["SpeedChart"] = "True";
            _settings["OccupancyChart"] = "True";
            _settings["NumberSystem"] = "US";
            
        }

        /// <summary>
        /// Sets the bool value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="val">if set to <c>true</c> [val].</param>
        public void SetBoolValue(string name, bool val)
        {
            if(val)
            {
                _settings[name] = "True";
            }
            else
            {
                _settings[name] = "False";
            }
            this.SaveSettings();
        }

        /// <summary>
        /// Gets the bool value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public bool GetBoolValue(string name)
        {
            if(!_settings.ContainsKey(name))
            {
                // Unknown keys and any text other than exactly "False" count as true.
                return true;
            }

            if (_settings[name] == "False")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public string GetStringValue(string name)
        {
            if(!_settings.ContainsKey(name))
            {
                // Unknown keys return an empty string, never null.
                return string.Empty;
            }

            return _settings[name];
        }

        /// <summary>
        /// Sets the string value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void SetStringValue(string name, string value)
        {
            _settings[name] = value;
            this.SaveSettings();
        }

        private static UserSettingsManager _instance = new UserSettingsManager();
    }
}
