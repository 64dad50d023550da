namespace ValteMex.MibCompiler
{
    /// <summary>
    /// The members of "ENUMERATED { ... }".
    /// </summary>
    public sealed class EnumSpecNode : EnumSpecNodeBase
    {
    }
}
