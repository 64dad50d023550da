namespace ValteMex.MibCompiler
{
    /// <summary>
    /// An AGENT-CAPABILITIES definition; only its name and OID are kept.
    /// </summary>
    public sealed class AgentCapabilitiesNode : ObjectDefinitionNode
    {
    }
}
