using System;
using System.Collections.Generic;
using System.Net;

namespace NetDevMonitor
{
    public delegate void SnmpResultsReady(SnmpPollingContext context);

    public delegate void SnmpError(Exception ex);

    /// <summary>
    /// One poll of a poller against an address, with its results by key ("Result", or the row keys of a table).
    /// </summary>
    public class NdpRequest
    {
        public NdpRequest(CustomPoller ndp, Threshold threshold, IPAddress address)
        {
            NDP = ndp;
            Threshold = threshold;
            Address = address;
            ErrorMessage = string.Empty;
            Results = new Dictionary<string, SnmpEntry>();
        }

        public CustomPoller NDP { get; private set; }
        public Threshold Threshold { get; private set; }
        public IPAddress Address { get; set; }
        public string ErrorMessage { get; set; }
        public Dictionary<string, SnmpEntry> Results { get; set; }
        public bool IsNumeric { get; set; }

        /// <summary>
        /// Same poller object, same address and a threshold with the same values.
        /// </summary>
        public override bool Equals(object obj)
        {
            NdpRequest other = obj as NdpRequest;
            if (other == null || !ReferenceEquals(NDP, other.NDP) || !Equals(Address, other.Address))
            {
                return false;
            }
            if (Threshold == null || other.Threshold == null)
            {
                return Threshold == other.Threshold;
            }
            return Threshold.Name == other.Threshold.Name && Threshold.Enabled == other.Threshold.Enabled
                && Threshold.WarnLevel.Equals(other.Threshold.WarnLevel) && Threshold.CriticalLevel.Equals(other.Threshold.CriticalLevel)
                && Threshold.ThresholdOperator == other.Threshold.ThresholdOperator && Threshold.IsForTemplate == other.Threshold.IsForTemplate;
        }

        public override int GetHashCode()
        {
            return (NDP == null ? 0 : NDP.GetHashCode()) ^ (Address == null ? 0 : Address.GetHashCode());
        }
    }

    /// <summary>
    /// One polled value: its key, display label, raw text and formatted text.
    /// </summary>
    public class SnmpEntry
    {
        public SnmpEntry(string id, string rawValue)
        {
            ID = id;
            Label = id;
            RawValue = rawValue ?? string.Empty;
            FormattedValue = RawValue;
            NumericValue = double.NaN;
        }

        public string ID { get; private set; }
        public string Label { get; set; }
        public string RawValue { get; private set; }
        public string FormattedValue { get; set; }
        public bool IsNumeric { get; set; }
        public double NumericValue { get; set; }
    }
}
