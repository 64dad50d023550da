using System.Runtime.Serialization;

namespace NetDevMonitor
{
    /// <summary>
    /// Represents the operator what will be evaluated between a current value and a threshold value.
    /// </summary>
    [DataContract(Name = "ThresholdOperator", Namespace = "http://schemas.valtemex.com/2007/08/APM")]
    public enum ThresholdOperator
    {
        /// <summary>
        /// Represents a greater operator (&gt;)
        /// </summary>
        [EnumMember(Value = "Greater")]
        Greater = 0,

        /// <summary>
        /// Represents a greater or equal operator (&gt;=)
        /// </summary>
        [EnumMember(Value = "GreaterOrEqual")]
        GreaterOrEqual = 1,

        /// <summary>
        /// Represents an equal operator (=)
        /// </summary>
        [EnumMember(Value = "Equal")]
        Equal = 2,

        /// <summary>
        /// Represents a less or equal operator (&lt;=)
        /// </summary>
        [EnumMember(Value = "LessOrEqual")]
        LessOrEqual = 3,

        /// <summary>
        /// Represents a less operator (&lt;)
        /// </summary>
        [EnumMember(Value = "Less")]
        Less = 4
    }
}
