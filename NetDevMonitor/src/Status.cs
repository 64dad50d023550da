using System.ComponentModel;
using System.Runtime.Serialization;

namespace NetDevMonitor
{
    /// <summary>
    /// Represents the operational status of a resource.
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// The operational status of the resource is unknown.
        /// </summary>
        [EnumMember(Value = "Undefined")]
        [Description("Unknown")]
        Undefined = 0,

        /// <summary>
        /// The resource is up and available.
        /// </summary>
        [EnumMember(Value = "Available")]
        [Description("Up")]
        Available = 1,

        /// <summary>
        /// The resource is down and not available.
        /// </summary>
        [EnumMember(Value = "NotAvailable")]
        [Description("Down")]
        NotAvailable = 2,

        /// <summary>
        /// Some components of the monitored entity are down and some are up and available.
        /// </summary>
        [EnumMember(Value = "PartlyAvailable")]
        [Description("Partly Available")]
        PartlyAvailable = 3,

        /// <summary>
        /// The resource is not licensed and thus status of its monitored items is unknown.
        /// </summary>
        [EnumMember(Value = "NotLicensed")]
        [Description("Not Licensed")]
        NotLicensed = 4,

        /// <summary>
        /// One or more monitored items for a resource are in warning state.
        /// </summary>
        [EnumMember(Value = "Warning")]
        [Description("Warning")]
        Warning = 5,

        /// <summary>
        /// One or more monitored items for a resource are in critical state.
        /// </summary>
        [EnumMember(Value = "Critical")]
        [Description("Critical")]
        Critical = 6,

        /// <summary>
        /// Disabled.
        /// </summary>
        [EnumMember(Value = "IsDisabled")]
        [Description("Disabled")]
        IsDisabled = 7,

        /// <summary>
        /// Unmanaged.
        /// </summary>
        [EnumMember(Value = "Unmanaged")]
        [Description("Unmanaged")]
        Unmanaged = 8,

        /// <summary>
        /// Unreachable.
        /// </summary>
        [EnumMember(Value = "Unreachable")]
        [Description("Unreachable")]
        Unreachable = 12
    }
}
