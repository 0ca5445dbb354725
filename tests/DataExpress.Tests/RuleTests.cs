/*
 * Checks the rules underneath the jobs by calling the settings manager, the record parser, the
 * aggregation helper and the three-card manager directly, without the main window. Records are
 * built from sample lines of the default format. Private members are reached by reflection through
 * the harness.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Obdelin.DataExpress;
using Xunit;

namespace DataExpress.Tests
{
    /// <summary>
    /// The rules and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests : Harness
    {
        private static SmartSensorData Parse(string line)
        {
            // The line is split on double spaces, which separate the fields of the default format,
            // and the pieces are parsed as an SS125_133 record.
            return new SmartSensorData("", line.Split(new[] { "  " }, StringSplitOptions.RemoveEmptyEntries).ToList(), SSMFileType.SS125_133, true);
        }

        private static SmartSensorData Record(string lane, int volume, string time)
        {
            return Parse(Line(lane, volume, "50.0", time));
        }

        [Fact]
        public void UserSettingsFallBackToDefaultsAndReadBackWhatWasSaved()
        {
            // No settings file exists in the fresh folder, so defaults apply, and loading must not
            // create the file.
            UserSettingsManager.Instance.LoadSettings();
            Assert.Equal("Sensor", UserSettingsManager.Instance.GetStringValue("Aggregation"));
            Assert.True(UserSettingsManager.Instance.GetBoolValue("Volume"));
            Assert.False(File.Exists("DataExpressSettings.txt"));

            // An unknown key reads as true when asked for as a bool and as an empty string when
            // asked for as text.
            Assert.True(UserSettingsManager.Instance.GetBoolValue("NoSuchKey"));
            Assert.Equal(string.Empty, UserSettingsManager.Instance.GetStringValue("NoSuchKey"));

            UserSettingsManager.Instance.SetBoolValue("Gap", false);
            ((Dictionary<string, string>)Field(UserSettingsManager.Instance, "_settings")).Clear();
            // The in-memory settings were cleared before this reload, so reading false back proves
            // that SetBoolValue wrote the value to the file.
            UserSettingsManager.Instance.LoadSettings();
            Assert.False(UserSettingsManager.Instance.GetBoolValue("Gap"));
        }

        [Fact]
        public void MissingClassesBinsAndDirectionsAreLeftOut()
        {
            // A dash marks a missing value. Classes and bins drop it, leaving 2 classes and 14
            // bins, while each missing direction becomes -1.
            var data = Parse(Line("1", 10, "50.0", "08:00:00", "3  2  -  -  -  -  -  -", "1  1  1  1  1  1  1  1  1  1  1  1  1  1  -").Replace("9  1", "-  -"));
            Assert.Equal(new[] { 3, 2 }, data.ClassData);
            Assert.Equal(14, data.SpeedBins.Count);
            Assert.Equal(-1, data.CorrectDirection);
            Assert.Equal(-1, data.WrongDirection);
        }

        [Fact]
        public void DecimalCommasAreReadOnlyInUSCulturesUnlessEnforced()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // In en-US the comma is read as a decimal point, giving 12.5; under the invariant
                // culture it is taken as a group separator, so 12,5 becomes 125.
                Assert.Equal(12.5, Parse(Line("1", 10, "12,5", "08:00:00")).Speed);
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                Assert.Equal(125, Parse(Line("1", 10, "12,5", "08:00:00")).Speed);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PercentagesAreZeroAtZeroVolume()
        {
            var data = Record("1", 0, "08:00:00");
            // At zero volume each class and bin percentage comes out as zero, and nothing is
            // divided by zero.
            Assert.Equal(new double[8], data.GetClassesAsPercents());
            Assert.Equal(new double[15], data.GetSpeedBinsAsPercents());
        }

        [Fact]
        public void BucketsSkipEmptySpansAndKeepLanesAligned()
        {
            var data = new List<SmartSensorData> { Record("1", 10, "08:00:00"), Record("2", 5, "08:00:00"), Record("1", 20, "08:40:00") };
            // 900 seconds gives 15-minute buckets from 08:00. The 08:15 bucket has no readings and
            // is skipped, the 08:40 reading falls into 08:30, and lane 2 gets a zero-volume row
            // there so both lanes share the same buckets.
            var buckets = AggregationHelper.Instance.GetAggregateForSensorByLanes(data, new DateTime(2026, 3, 2, 8, 0, 0), 900, new List<string> { "1", "2" });
            Assert.Equal(new[] { "08:00 1 10", "08:00 2 5", "08:30 1 20", "08:30 2 0" },
                buckets.Select(b => string.Format("{0:HH:mm} {1} {2}", b.Timestamp, b.LaneID, b.Volume)));
        }

        [Fact]
        public void MergedLanesFlushTheLastGroup()
        {
            var data = new List<SmartSensorData> { Record("1", 10, "08:00:00"), Record("2", 5, "08:00:00"), Record("1", 20, "08:05:00"), Record("2", 1, "08:05:00") };
            var merged = AggregationHelper.Instance.AggregateByLane(data, new List<string> { "1", "2" });
            // Lanes are summed per timestamp: 10 + 5 = 15 and 20 + 1 = 21. The 08:05 group has no
            // later timestamp after it, yet it must still appear.
            Assert.Equal(new[] { "08:00 ALL 15", "08:05 ALL 21" }, merged.Select(b => string.Format("{0:HH:mm} {1} {2}", b.Timestamp, b.LaneID, b.Volume)));
        }

        [Fact]
        public void UnknownStateGivesCodeZero()
        {
            // GetStateCode is private and is called by reflection; an unknown state gives "00".
            Assert.Equal("39", Call(ThreeCardManager.Instance, "GetStateCode", "Ohio"));
            Assert.Equal("00", Call(ThreeCardManager.Instance, "GetStateCode", "Atlantis"));
        }
    }
}
