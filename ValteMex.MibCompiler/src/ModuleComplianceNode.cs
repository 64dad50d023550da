namespace ValteMex.MibCompiler
{
    /// <summary>
    /// A MODULE-COMPLIANCE definition; only its name, description and OID are kept.
    /// </summary>
    public sealed class ModuleComplianceNode : ObjectDefinitionNode
    {
    }
}
