using System;
using System.Collections.Generic;

namespace NetDevMonitor
{
    /// <summary>
    /// A time frame of a poller; ids are the time frame list's indexes (0 = none, per poll).
    /// </summary>
    [Serializable]
    public class TimeUnit
    {
        private readonly string _abbv;

        public TimeUnit(int id, string name, string abbv, double seconds)
        {
            ID = id;
            Name = name;
            _abbv = abbv;
            Seconds = seconds;
        }

        public int ID { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// Seconds in the unit; 0 for none.
        /// </summary>
        public double Seconds { get; private set; }

        public string GetAbbv()
        {
            return _abbv;
        }

        public static double GetSeconds(int id)
        {
            return TimeUnits.Standard.FindByID(id).Seconds;
        }

        public static string GetText(int id)
        {
            return TimeUnits.Standard.FindByID(id).Name;
        }
    }

    [Serializable]
    public class TimeUnits : List<TimeUnit>
    {
        public static readonly TimeUnits Standard = new TimeUnits();

        public TimeUnits()
        {
            Add(new TimeUnit(0, "poll", "poll", 0));
            Add(new TimeUnit(1, "Second", "s", 1));
            Add(new TimeUnit(2, "Minute", "m", 60));
            Add(new TimeUnit(3, "Hour", "h", 3600));
            Add(new TimeUnit(4, "Day", "d", 86400));
            Add(new TimeUnit(5, "Week", "w", 604800));
            Add(new TimeUnit(6, "Month", "mo", 2629800));
            Add(new TimeUnit(7, "Year", "y", 31557600));
            Add(new TimeUnit(8, "Decisecond", "ds", 0.1));
            Add(new TimeUnit(9, "Centisecond", "cs", 0.01));
            Add(new TimeUnit(10, "Millisecond", "ms", 0.001));
        }

        /// <summary>
        /// The unit with this id; an unknown id gives the "none" unit.
        /// </summary>
        public TimeUnit FindByID(int id)
        {
            return Find(u => u.ID == id) ?? this[0];
        }
    }
}
