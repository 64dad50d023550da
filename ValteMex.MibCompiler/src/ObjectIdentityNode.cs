namespace ValteMex.MibCompiler
{
    /// <summary>
    /// An OBJECT-IDENTITY definition; only its name, description and OID are kept.
    /// </summary>
    public sealed class ObjectIdentityNode : ObjectDefinitionNode
    {
    }
}
