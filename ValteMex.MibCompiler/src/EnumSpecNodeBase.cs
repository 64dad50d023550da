using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// Named values of an enumeration ("INTEGER { a(1) }", "ENUMERATED { a }", "BITS { a(0) }"),
    /// keyed by name. This is a leaf node.
    /// </summary>
    public abstract class EnumSpecNodeBase : ParseTreeNode
    {
        protected EnumSpecNodeBase()
        {
            this.Values = new Dictionary<string, EnumTokens>();
        }

        public Dictionary<string, EnumTokens> Values { get; private set; }

        public override IEnumerable<ParseTreeNode> Children
        {
            get
            {
                yield break;
            }
        }
    }
}
