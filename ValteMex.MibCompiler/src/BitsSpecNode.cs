namespace ValteMex.MibCompiler
{
    /// <summary>
    /// The named bits of "BITS { name(bit), ... }"; each value is the bit number.
    /// </summary>
    public sealed class BitsSpecNode : EnumSpecNodeBase
    {
    }
}
