/*
 * Parse-tree node that keeps only a textual convention's syntax type; Children yields that one
 * type, or nothing while PrimitiveType is null.
 */
using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// "TEXTUAL-CONVENTION ... SYNTAX type"; only the syntax is kept.
    /// </summary>
    public sealed class TextualConventionNode : ParseTreeNode
    {
        public PrimitiveTypeSpecNode PrimitiveType { get; set; }

        public override IEnumerable<ParseTreeNode> Children
        {
            get
            {
                if (this.PrimitiveType != null)
                {
                    yield return this.PrimitiveType;
                }
            }
        }
    }
}
