namespace ValteMex.MibCompiler
{
    /// <summary>
    /// A plain "name OBJECT IDENTIFIER ::= { ... }" definition.
    /// </summary>
    public sealed class BareOidNode : ObjectDefinitionNode
    {
    }
}
