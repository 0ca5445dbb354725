/*
 * Turns lists of SmartSensorData records into aggregated records through one shared object reached
 * by Instance. AggregateByLane merges the listed lanes into one "ALL" record per timestamp, using
 * a string-keyed table filled by AddToDictionary. The three GetAggregate methods cut a
 * time-ordered record list into buckets, either of a fixed number of seconds or of calendar
 * months. The first gives one series in total and the other two give one series per lane. Each
 * record is fed into the open bucket through GetAveData, and AverageByVolume is called on each
 * bucket as it is closed. The per-lane methods then interleave their lane series so that each
 * period's lanes sit next to each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace Obdelin.DataExpress
{
    /// <summary>
    /// This class contains methods used for aggregating data
    /// </summary>
    public class AggregationHelper
    {
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static AggregationHelper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="AggregationHelper"/> class from being created.
        /// </summary>
        private AggregationHelper()
        {
        }

        /// <summary>
        /// Aggregates the data by lane, for each timestamp, where all lanes have data. (e.y. only return data for 5:00 where lane 4 and 7 are both present).
        /// </summary>
        /// <param name="sourceData">The source data.</param>
        /// <param name="lanes">The lanes.</param>
        /// <returns>List of SmartSensorData</returns>
        public List<SmartSensorData> AggregateByLane(List<SmartSensorData> sourceData, List<string> lanes)
        {
            // numDataRecords counts the records in the current timestamp group and is the divisor
            // for the plain averages. workingTable holds the group's running sums by field name,
            // plus Class1.. and Speed1.. for the list entries.
            int numDataRecords = 0;
            Dictionary<string, double> workingTable = new Dictionary<string, double>();
            // currentTime starts at DateTime.MinValue so the first matching record always looks
            // like a new timestamp; the table is still empty then, so that first flush emits
            // nothing.
            DateTime currentTime = DateTime.MinValue;
            string lastSensorID = "";
            List<SmartSensorData> returnData = new List<SmartSensorData>();
            // Records with the same Timestamp form one group only when they are adjacent, so the
            // input is expected sorted by time; a timestamp that comes back later starts a second
            // group.
            foreach (SmartSensorData data in sourceData)
            {
                if (lanes.Contains(data.LaneID))
                {
                    // A change of timestamp closes the group held in workingTable; the result
                    // takes the old currentTime, which is why Timestamp is set before currentTime
                    // moves on.
                    if (currentTime != data.Timestamp)
                    {
                        SmartSensorData result = new SmartSensorData();
                        result.Timestamp = currentTime;
                        currentTime = data.Timestamp;
                        if (workingTable.Keys.Count > 0)
                        {
                            // Volume and the list entries are sums over the group, while these
                            // measures are plain means over its records, not weighted by volume:
                            // lanes with speed 50 and 60 give 55 whatever their volumes, and
                            // volumes 10 and 20 give 30.
                            result.Volume = (int) workingTable["Volume"];
                            result.Speed = workingTable["Speed"] / numDataRecords;
                            result.Speed85 = workingTable["Speed85"] / numDataRecords;
                            result.Occupancy = workingTable["Occupancy"] / numDataRecords;
                            result.Headway = workingTable["Headway"] / numDataRecords;
                            result.Gap = workingTable["Gap"] / numDataRecords;
                            // Interval was stored without summing, so it is the value from the
                            // group's last record.
                            result.Interval = (int) workingTable["Interval"];
                            // Class keys were written from 1 upward with no gaps, so this stops
                            // after the widest record's class count.
                            for (int i = 1; workingTable.ContainsKey("Class" + i); i++)
                            {
                                result.ClassData.Add((int) workingTable["Class" + i]);
                            }

                            // The merged record carries the lane "ALL" and the sensor ID of the
                            // group's last record.
                            result.LaneID = "ALL";
                            result.SensorID = lastSensorID;
                            for (int i = 1; workingTable.ContainsKey("Speed" + i); i++)
                            {
                                result.SpeedBins.Add((int)workingTable["Speed" + i]);
                            }
                            returnData.Add(result);
                        }
                        // Both are reset on every timestamp change, even when nothing was emitted,
                        // so the new group starts from zero.
                        workingTable.Clear();
                        numDataRecords = 0;
                    }
                    lastSensorID = data.SensorID;
                    // Every field is accumulated for each matching record; only Interval replaces
                    // instead of adding.
                    AddToDictionary(workingTable, "Volume", data.Volume, true);
                    AddToDictionary(workingTable, "Speed", data.Speed, true);
                    AddToDictionary(workingTable, "Speed85", data.Speed85, true);
                    AddToDictionary(workingTable, "Occupancy", data.Occupancy, true);
                    AddToDictionary(workingTable, "Headway", data.Headway, true);
                    AddToDictionary(workingTable, "Gap", data.Gap, true);
                    AddToDictionary(workingTable, "Interval", data.Interval, false);
                    // List entries are stored under 1-based keys, so a record's first class goes
                    // to Class1 and is summed with the first class of the other lanes.
                    int count = 1;
                    foreach (int val in data.ClassData)
                    {
                        AddToDictionary(workingTable, "Class" + count, val, true);
                        count++;
                    }
                    count = 1;
                    foreach (int val in data.SpeedBins)
                    {
                        AddToDictionary(workingTable, "Speed" + count, val, true);
                        count++;
                    }

                    numDataRecords++;
                }
            }
            // The last group is never followed by a timestamp change, so it is flushed here the
            // same way; if no record matched a listed lane the table is empty and an empty list is
            // returned.
            SmartSensorData result2 = new SmartSensorData();
            result2.Timestamp = currentTime;
            if (workingTable.Keys.Count > 0)
            {
                result2.Volume = (int)workingTable["Volume"];
                result2.Speed = workingTable["Speed"] / numDataRecords;
                result2.Speed85 = workingTable["Speed85"] / numDataRecords;
                result2.Occupancy = workingTable["Occupancy"] / numDataRecords;
                result2.Headway = workingTable["Headway"] / numDataRecords;
                result2.Gap = workingTable["Gap"] / numDataRecords;
                result2.Interval = (int)workingTable["Interval"];
                for (int i = 1; workingTable.ContainsKey("Class" + i); i++)
                {
                    result2.ClassData.Add((int)workingTable["Class" + i]);
                }

                result2.LaneID = "ALL";
                result2.SensorID = lastSensorID;
                for (int i = 1; workingTable.ContainsKey("Speed" + i); i++)
                {
                    result2.SpeedBins.Add((int)workingTable["Speed" + i]);
                }
                returnData.Add(result2);
            }

            return returnData;
        }

        /// <summary>
        /// Helper method for adding to the dictionary. Hand it a dictionary, the key, the data to add, and an addflag, and it will
        /// either add the two values, or create a new entry for it. The add flag is used in aggregating where certain fields should not be accumulated
        /// (e.g. Interval)
        /// </summary>
        /// <param name="workingTable">The working table.</param>
        /// <param name="key">The key.</param>
        /// <param name="val">The val.</param>
        /// <param name="add">if set to <c>true</c> [add].</param>
        public void AddToDictionary(Dictionary<string, double> workingTable, string key, double val, bool add)
        {
            // A key's first value is stored as given in both modes; later values are added when
            // add is true and replace the stored one when it is false. E.g. Interval 300 then 900
            // leaves 900, while Volume 10 then 20 leaves 30.
            if (workingTable.ContainsKey(key))
            {
                if (add)
                {
                    workingTable[key] += val;
                }
                else
                {
                    workingTable[key] = val;
                }
            }
            else
            {
                workingTable[key] = val;
            }

        }

        /// <summary>
        /// Gets the aggregate of the input data by sensor.
        /// </summary>
        /// <param name="sourceData">The source data.</param>
        /// <param name="begin">The begin.</param>
        /// <param name="interval">The interval.</param>
        /// <returns>List of SmartSensorData</returns>
        public List<SmartSensorData> GetAggregateForSensor(List<SmartSensorData> sourceData, DateTime begin, int interval)
        {
            // Records go into buckets of interval seconds. Reading sourceData[0] makes an empty
            // list throw ArgumentOutOfRangeException.
            List<SmartSensorData> returnData = new List<SmartSensorData>();
            SmartSensorData workingData = new SmartSensorData();
            DateTime intervalCheck = begin;

            // The first label is begin moved forward in whole intervals while the next step is
            // strictly before the first timestamp: with begin 0:00, interval 900 and a first
            // record at 0:20 it becomes 0:15, but a first record at exactly 0:15 stays in the
            // bucket labelled 0:00.
            DateTime currentDateTime = sourceData[0].Timestamp;
            // get the interval label into a simple form (except for months that is)
            while (intervalCheck.AddSeconds(interval).CompareTo(currentDateTime) < 0)
            {
                intervalCheck = intervalCheck.AddSeconds(interval);
            }

            // add first interval stuffs
            workingData.SensorID = sourceData[0].SensorID;
            // The first bucket gets no LaneID; buckets opened later take the LaneID of the record
            // that opened them.
            workingData.Timestamp = intervalCheck;
            workingData.Interval = interval;

            DateTime nextInterval = intervalCheck.AddSeconds(interval);
            // Records sharing the previous record's timestamp join the open bucket without a
            // boundary check, so the records are expected in ascending time order.
            foreach (SmartSensorData data in sourceData)
            {
                if (data.Timestamp.CompareTo(currentDateTime) == 0)
                {
                    workingData = GetAveData(data, workingData);
                }
                else
                {
                    currentDateTime = data.Timestamp;
                    // A new timestamp at or past nextInterval closes the bucket. Intervals with no
                    // records are stepped over and produce no entry.
                    if (data.Timestamp.CompareTo(nextInterval) >= 0)
                    {
                        // intervalCheck stays one interval behind nextInterval, and stepping goes
                        // on until nextInterval reaches the record's time plus one interval, so
                        // the new label is the first boundary at or after the record. E.g. with
                        // interval 900 and nextInterval 0:30, a record at 1:00 steps the label
                        // 0:30, 0:45, 1:00 and leaves nextInterval at 1:15.
                        do
                        {
                            nextInterval = nextInterval.AddSeconds(interval);
                            intervalCheck = intervalCheck.AddSeconds(interval);
                        }
                        while (nextInterval.CompareTo(currentDateTime.AddSeconds(interval)) < 0);

                        // The closed bucket gets AverageByVolume before it is stored, following
                        // GetAveData's volume-weighted sums; a new empty bucket then opens with
                        // the current record's IDs.
                        workingData.AverageByVolume();
                        returnData.Add(workingData);
                        workingData = new SmartSensorData();
                        workingData.SensorID = data.SensorID;
                        workingData.Timestamp = intervalCheck;
                        workingData.LaneID = data.LaneID;
                        workingData.Interval = interval;
                    }

                    // The record that crossed the boundary is the first one added to the new
                    // bucket.
                    workingData = GetAveData(data, workingData);
                }
            }

            // The bucket still open at the end is always stored, so the result holds at least one
            // entry.
            workingData.AverageByVolume();
            returnData.Add(workingData);
            return returnData;
        }

        /// <summary>
        /// Gets the aggregate for a sensor by the lane they are in. This one has a monthly aggregation level, and a different algorithm
        /// so there have to be different versions.
        /// </summary>
        /// <param name="sourceData">The source data.</param>
        /// <param name="begin">The begin.</param>
        /// <param name="lanes">The lanes.</param>
        /// <returns>List of Aggregate data</returns>
        public List<SmartSensorData> GetAggregateForSensorByLanesByMonth(List<SmartSensorData> sourceData, DateTime begin, System.Collections.IList lanes)
        {
            // Each lane has one open bucket and one result list at its position in lanes, and
            // indexHash maps the lane string to that position. Lane entries must be strings, as
            // each is cast to string.
            List<SmartSensorData>[] returnData = new List<SmartSensorData>[lanes.Count];
            SmartSensorData[] workingData = new SmartSensorData[lanes.Count];
            Hashtable indexHash = new Hashtable();
            DateTime intervalCheck = begin;

            // currentDateTime is then set to midnight on the first of the first record's month, so
            // only records stamped exactly then skip the boundary check at the start; bucket
            // labels still come from begin.
            DateTime currentDateTime = sourceData[0].Timestamp;
            // get the interval label into a simple form (except for months that is)
            currentDateTime  = new DateTime(currentDateTime.Year, sourceData[0].Timestamp.Month, 1, 0, 0, 0, 0);

            // add first interval stuffs
            for (int i = 0; i < lanes.Count; i++)
            {
                string dataLane = ((string)lanes[i]);
                returnData[i] = new List<SmartSensorData>();
                workingData[i] = new SmartSensorData();
                workingData[i].SensorID = sourceData[0].SensorID;
                workingData[i].Timestamp = intervalCheck;
                workingData[i].LaneID =dataLane;
                workingData[i].Interval = 0;
                // If lanes holds one name twice, the later position wins and the earlier
                // position's buckets never receive records.
                indexHash[dataLane.ToString()] = i;
            }

            // Months are stepped with AddMonths, so each bucket spans one calendar month rather
            // than a fixed number of seconds.
            DateTime nextInterval = intervalCheck.AddMonths(1);
            foreach (SmartSensorData data in sourceData)
            {
                // IList.Contains compares with Equals, which for strings compares text, so only
                // listed lanes are counted and indexHash always holds their key.
                if (lanes.Contains(data.LaneID))
                {
                    if (data.Timestamp.CompareTo(currentDateTime) == 0)
                    {
                        workingData[(int)indexHash[data.LaneID.ToString()]] = GetAveData(data, workingData[(int)indexHash[data.LaneID.ToString()]]);
                    }
                    else
                    {
                        currentDateTime = data.Timestamp;
                        if (data.Timestamp.CompareTo(nextInterval) >= 0)
                        {
                            // Stepping stops once nextInterval is after the record, so the label
                            // is the last month step at or before it: with begin 1 January and a
                            // record on 10 March, the label goes to 1 February then 1 March and
                            // nextInterval ends at 1 April, leaving February with no entry.
                            do
                            {
                                nextInterval = nextInterval.AddMonths(1);
                                intervalCheck = intervalCheck.AddMonths(1);
                            }
                            while (nextInterval.CompareTo(currentDateTime) <= 0);

                            // Crossing a boundary closes and reopens every lane together, lanes
                            // with no records included, so all lane lists stay the same length;
                            // new buckets take the SensorID of the crossing record.
                            for (int i = 0; i < lanes.Count; i++)
                            {
                                string dataLane = ((string)lanes[i]);
                                workingData[i].AverageByVolume();
                                returnData[i].Add(workingData[i]);
                                workingData[i] = new SmartSensorData();
                                workingData[i].SensorID = data.SensorID;
                                workingData[i].Timestamp = intervalCheck;
                                workingData[i].LaneID = dataLane;
                                workingData[i].Interval = 0;
                            }
                        }

                        workingData[(int)indexHash[data.LaneID.ToString()]] = GetAveData(data, workingData[(int)indexHash[data.LaneID.ToString()]]);
                    }
                }
            }

            for (int i = 0; i < lanes.Count; i++)
            {
                workingData[i].AverageByVolume();
                returnData[i].Add(workingData[i]);
            }

            List<SmartSensorData> finalReturn = new List<SmartSensorData>();
            int index = 0;
            bool flag = false;
            // The lane lists are merged period by period: lanes 4 and 7 over two months give 4/M1,
            // 7/M1, 4/M2, 7/M2. As all lists are the same length, the first list to run out ends
            // the merge after the last full period.
            for (; !flag; index++)
            {
                for (int i = 0; i < lanes.Count; i++)
                {
                    List<SmartSensorData> inner = returnData[i];
                    if (index >= inner.Count)
                    {
                        flag = true;
                        break;
                    }
                    else
                    {
                        SmartSensorData inData = inner[index];
                        finalReturn.Add(inData);
                    }
                }
            }

            return finalReturn;
        }

        /// <summary>
        /// Gets the aggregate for a sensor by the lane they are in. This one has a year - day aggregation level, and a different algorithm
        /// so there have to be different versions.
        /// </summary>
        /// <param name="sourceData">The source data.</param>
        /// <param name="begin">The begin.</param>
        /// <param name="interval">The interval.</param>
        /// <param name="lanes">The lanes.</param>
        /// <returns>List of Aggregate data</returns>
        public List<SmartSensorData> GetAggregateForSensorByLanes(List<SmartSensorData> sourceData, DateTime begin, int interval, System.Collections.IList lanes)
        {
            // Same per-lane scheme as the monthly version, but with buckets of interval seconds.
            List<SmartSensorData>[] returnData = new List<SmartSensorData>[lanes.Count];
            SmartSensorData[] workingData = new SmartSensorData[lanes.Count];
            DateTime intervalCheck = begin;
            // Alignment here uses <=, so a first record exactly on a boundary gets its own label:
            // begin 0:00, interval 900 and a first record at 0:15 give 0:15, where
            // GetAggregateForSensor keeps 0:00.
            DateTime currentDateTime = sourceData[0].Timestamp;
            // get the interval label into a simple form (except for months that is)
            while (intervalCheck.AddSeconds(interval).CompareTo(currentDateTime) <= 0)
            {
                intervalCheck = intervalCheck.AddSeconds(interval);
            }

            // add first interval stuffs

            Hashtable indexHash = new Hashtable();
            for (int i = 0; i < lanes.Count; i++)
            {
                string dataLane = ((string)lanes[i]);
                returnData[i] = new List<SmartSensorData>();
                workingData[i] = new SmartSensorData();
                workingData[i].SensorID = sourceData[0].SensorID;
                workingData[i].Timestamp = intervalCheck;
                workingData[i].LaneID =dataLane;
                workingData[i].Interval = interval;
                indexHash[dataLane.ToString()] = i;
            }

            DateTime nextInterval = intervalCheck.AddSeconds(interval);
            foreach (SmartSensorData data in sourceData)
            {
                if (lanes.Contains(data.LaneID))
                {
                    if (data.Timestamp.CompareTo(currentDateTime) == 0)
                    {
                        workingData[(int)indexHash[data.LaneID.ToString()]] = GetAveData(data, workingData[(int)indexHash[data.LaneID.ToString()]]);
                    }
                    else
                    {
                        currentDateTime = data.Timestamp;
                        if (data.Timestamp.CompareTo(nextInterval) >= 0)
                        {
                            // Stepping stops once nextInterval is after the record, so the label
                            // is the last boundary at or before it: from nextInterval 0:30, a
                            // record at 1:05 gives the label 1:00 and nextInterval 1:15.
                            do
                            {
                                nextInterval = nextInterval.AddSeconds(interval);
                                intervalCheck = intervalCheck.AddSeconds(interval);
                            }
                            while (nextInterval.CompareTo(currentDateTime) <= 0);

                            for (int i = 0; i < lanes.Count; i++)
                            {
                                string dataLane = ((string)lanes[i]);
                                workingData[i].AverageByVolume();
                                returnData[i].Add(workingData[i]);
                                workingData[i] = new SmartSensorData();
                                workingData[i].SensorID = data.SensorID;
                                workingData[i].Timestamp = intervalCheck;
                                workingData[i].LaneID = dataLane;
                                workingData[i].Interval = interval;
                            }
                        }

                        workingData[(int)indexHash[data.LaneID.ToString()]] = GetAveData(data, workingData[(int)indexHash[data.LaneID.ToString()]]);
                    }
                }
            }

            for (int i = 0; i < lanes.Count; i++)
            {
                workingData[i].AverageByVolume();
                returnData[i].Add(workingData[i]);
            }

            List<SmartSensorData> finalReturn = new List<SmartSensorData>();
            int index = 0;
            bool flag = false;
            // Interleaves the lane lists by period exactly as the monthly version does.
            for (; !flag; index++)
            {
                for (int i = 0; i < lanes.Count; i++)
                {
                    List<SmartSensorData> inner = returnData[i];
                    if (index >= inner.Count)
                    {
                        flag = true;
                        break;
                    }
                    else
                    {
                        SmartSensorData inData = inner[index];
                        finalReturn.Add(inData);
                    }
                }

            }

            return finalReturn;
        }

        /// <summary>
        /// Gets the averages from the raw data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="result">The result.</param>
        /// <returns>Data aggregated</returns>
        private static SmartSensorData GetAveData(SmartSensorData data, SmartSensorData result)
        {
            // The record's Interval replaces the bucket's each time, so the bucket ends with the
            // last added record's value.
            result.Interval = data.Interval;
            // Volume is summed, while the other measures add their value times the record's
            // volume: a record of volume 10 and speed 50 adds 10 to Volume and 500 to Speed, and a
            // zero-volume record adds nothing to them.
            result.Volume += data.Volume;
            result.Occupancy += data.Occupancy*data.Volume;
            result.Speed += data.Speed*data.Volume;
            result.Speed85 += data.Speed85*data.Volume;
            result.Headway += data.Headway*data.Volume;
            result.Gap += data.Gap*data.Volume;
            // The result lists grow to the widest record seen, and each record adds only its own
            // entries, so a record with fewer classes or bins than the result still adds up.
            while (data.ClassData.Count > result.ClassData.Count)
            {
                result.ClassData.Add(0);
            }

            for (int i = 0; i < data.ClassData.Count; i++)
            {
                result.ClassData[i] += data.ClassData[i];
            }

            while (data.SpeedBins.Count > result.SpeedBins.Count)
            {
                result.SpeedBins.Add(0);
            }

            for (int j = 0; j < data.SpeedBins.Count; j++)
            {
                result.SpeedBins[j] += data.SpeedBins[j];
            }

            // result is changed in place and also returned, so callers may reassign it or not.
            return result;
        }

        /// <summary>
        /// Created once when the type is initialized; the class has no instance fields, so calls
        /// through Instance share no state.
        /// </summary>
        private static AggregationHelper _instance = new AggregationHelper();
    }
}
