using System;
using System.Collections.Generic;

namespace NetDevMonitor
{
    /// <summary>
    /// How a poller's value is treated. Numeric is the counter with a time frame (the same value as Counter).
    /// </summary>
    public enum CustomPollerType
    {
        RawValue,
        Counter,
        Rate,
        Calculation,
        Numeric = Counter
    }

    /// <summary>
    /// Where the row labels of a table poller come from.
    /// </summary>
    public enum CustomPollerLabelType
    {
        None,
        Interface,
        SameTable,
        Generic
    }

    /// <summary>
    /// Parser ids, as written by CustomPoller.ParserNameFromID.
    /// </summary>
    public static class CustomPollerParser
    {
        public const int SimpleString = 2;
        public const int NumberWText = 3;
        public const int MACAddress = 4;
        public const int StringToIPAddress = 5;
        public const int Number = 6;
        public const int NumberOfSecondsW0DecimalPlaces = 7;
        public const int AlsoStringToTrueFalse = 10;
        public const int AlsoStringToTrueFalseFlipped = 11;
        public const int AlsoStringMACToMACString = 12;
        public const int AlsoStringToTimeSeconds = 14;
        public const int StringWTextEnum = 16;
        public const int DeviceOperStatusWText = 17;
    }

    /// <summary>
    /// One raw value to text pair of a poller.
    /// </summary>
    [Serializable]
    public class CustomPollerEnum
    {
        public string Id { get; set; }
        public Guid PollerID { get; set; }
        public string RawValue { get; set; }
        public string TextValue { get; set; }
    }

    [Serializable]
    public class CustomPollerEnums : List<CustomPollerEnum>
    {
    }

    public interface IGetIdentifier<T>
    {
        T ID { get; }
    }

    /// <summary>
    /// Caption under which a poller property is shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NetworkObjectDisplayAttribute : Attribute
    {
        public string Caption { get; set; }
    }
}
