/*
 * Describes a base type token together with its optional integer enums, enums, bits and constraint
 * nodes.
 */
using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    public sealed class PrimitiveTypeSpecNode : ParseTreeNode
    {
        public Token BaseType { get; set; }
        public IntegerEnumSpecNode IntegerEnums { get; set; }
        public EnumSpecNode Enums { get; set; }
        public BitsSpecNode Bits { get; set; }
        public TypeConstraintSpecNode TypeConstraints { get; set; }

        /// <summary>
        /// Yields only the sub-nodes that are set, in the order integer enums, enums, constraints,
        /// bits; BaseType is a token and is never yielded.
        /// </summary>
        public override IEnumerable<ParseTreeNode> Children
        {
            get
            {
                ParseTreeNode[] children = new ParseTreeNode[]{ this.IntegerEnums, this.Enums, this.TypeConstraints, this.Bits } ;
                foreach (ParseTreeNode child in children)
                {
                    if (child != null)
                    {
                        yield return child;
                    }
                }
            }
        }
    }
}
