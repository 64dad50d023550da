namespace ValteMex.MibCompiler
{
    /// <summary>
    /// The named numbers of "INTEGER { name(number), ... }".
    /// </summary>
    public sealed class IntegerEnumSpecNode : EnumSpecNodeBase
    {
    }
}
