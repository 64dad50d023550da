/*
 * Holds the fields that MibDatabaseDAL.ReadTree fills from each Tree row. Null text columns come
 * back empty, and null DataType or Access come back as zero; the Primary flag travels beside the
 * object rather than in it.
 */
namespace NetDevMonitor.MibBrowser
{
    /// <summary>
    /// One row of the MIB database's Tree table.
    /// </summary>
    public class OidValue
    {
        public string Oid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Mib { get; set; }
        public MibDataType DataType { get; set; }
        public string TypeString { get; set; }
        public string Enum { get; set; }
        public MibAccess Access { get; set; }
        public string Units { get; set; }
    }
}
