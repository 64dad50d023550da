/*
 * Numbers each MIB data type explicitly, so a zero-initialized value reads as Unknown.
 */
using NetDevMonitor.MibBrowser;

namespace NetDevMonitor.MibBrowser
{
    public enum MibDataType
    {
        Unknown = 0,
        Counter32 = 1,
        Integer32 = 2,
        Bits = 3,
        OctetString = 4,
        /// <summary>
        /// Numbering jumps from here onward, so not every integer in range has a name.
        /// </summary>
        ObjectIdentifier = 6,
        Sequence = 48,
        IPAddress = 64,
        Counter = 65,
        Gauge = 66,
        TimeTicks = 67,
        Opaque = 68,
        Counter64 = 70,
        TimeInterval = 71,
        Integer64 = 72
    }
}
