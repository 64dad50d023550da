using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Marks that a type carried a constraint such as "(SIZE (0..255))"; its contents are not kept.
    /// </summary>
    public sealed class TypeConstraintSpecNode : ParseTreeNode
    {
        public override IEnumerable<ParseTreeNode> Children
        {
            get
            {
                yield break;
            }
        }
    }
}
