/*
 * Access levels for a MIB object; an unset value reads as Unknown.
 */
using NetDevMonitor.MibBrowser;

namespace NetDevMonitor.MibBrowser
{
    public enum MibAccess
    {
        Unknown = 0,
        ReadOnly,
        ReadWrite,
        WriteOnly,
        NotAccessible
    }
}
