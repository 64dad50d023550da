/*
 * Base class for parsed object definitions, holding a name, a description and an OID value. Only
 * the OID node is exposed as a child to tree searches.
 */
namespace ValteMex.MibCompiler {
	using System.Collections.Generic;

	public abstract class ObjectDefinitionNode : ParseTreeNode {
		public Token Identifier { get; set; }
		public Token Description { get; set; }
		public ObjectIdentifierNode ObjectIdentifier { get; set; }		// only accepts type and value oids
		public override IEnumerable<ParseTreeNode> Children {
			get {
				if(ObjectIdentifier != null) {
					yield return ObjectIdentifier;
				}
			}
		}
	}
}
