using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// An OBJECT IDENTIFIER value such as "{ iso org(3) 6 }": one <see cref="OidPair"/> per
    /// component. This is a leaf node.
    /// </summary>
    public sealed class ObjectIdentifierNode : ParseTreeNode
    {
        /// <summary>
        /// One component: a name, a number, or both for "name(number)"; the missing part is null.
        /// </summary>
        public sealed class OidPair
        {
            public OidPair(Token name, Token number)
            {
                this.Name = name;
                this.Number = number;
            }

            public Token Name { get; private set; }
            public Token Number { get; private set; }
        }

        public ObjectIdentifierNode()
        {
            this.OidParts = new List<OidPair>();
        }

        public List<OidPair> OidParts { get; private set; }

        public override IEnumerable<ParseTreeNode> Children
        {
            get
            {
                yield break;
            }
        }
    }
}
