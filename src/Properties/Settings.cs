using System.Configuration;

namespace DataExpress.Properties
{
    /// <summary>
    /// The application's settings.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings _default = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return _default; }
        }

        /// <summary>
        /// "true" makes the parser read a comma in a number as the decimal point in any culture.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("false")]
        public string EnforceUSDecimals
        {
            get { return (string)this["EnforceUSDecimals"]; }
        }
    }
}
