using System;

namespace NetDevMonitor.UIControls
{
    /// <summary>
    /// The MIB object a MibTree or MibDetail event is about.
    /// </summary>
    public class OidSelectedArgs : EventArgs
    {
        public string Oid { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// True for a node without a value type (a plain OBJECT IDENTIFIER), which can't be polled.
        /// </summary>
        public bool IsFolder { get; set; }
    }
}
