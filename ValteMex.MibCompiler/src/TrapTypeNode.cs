/*
 * Trap definition node; it adds no members to ObjectDefinitionNode.
 */
namespace ValteMex.MibCompiler {
	public sealed class TrapTypeNode : ObjectDefinitionNode {
	}
} // End Namespace
