namespace ValteMex.MibCompiler
{
    /// <summary>
    /// A MODULE-IDENTITY definition; only its name and OID are kept.
    /// </summary>
    public sealed class ModuleIdentityNode : ObjectDefinitionNode
    {
    }
}
