/*
 * A named type definition that holds a primitive type, a sequence type or a textual convention.
 */
using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    public sealed class TypeDefinitionNode : ParseTreeNode
    {
        public Token TypeName { get; set; }
        public PrimitiveTypeSpecNode PrimitiveType { get; set; }
        public SequenceTypeSpecNode SequenceTypeDef { get; set; }
        public TextualConventionNode TextualConvention { get; set; }

        /// <summary>
        /// Yields at most one child: the primitive type if it is set, otherwise the sequence type;
        /// TextualConvention is never yielded.
        /// </summary>
        public override IEnumerable<ParseTreeNode> Children
        {
            get
            {
                if (this.PrimitiveType != null)
                {
                    yield return this.PrimitiveType;
                }
                else if (this.SequenceTypeDef != null)
                {
                    yield return this.SequenceTypeDef;
                }
            }
        }
    }
}
