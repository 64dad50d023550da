namespace ValteMex.MibCompiler
{
    /// <summary>
    /// An OBJECT-GROUP definition; only its name, description and OID are kept.
    /// </summary>
    public sealed class ObjectGroupNode : ObjectDefinitionNode
    {
    }
}
