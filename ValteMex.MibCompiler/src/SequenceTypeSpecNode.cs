using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// "SEQUENCE OF X" (<see cref="BaseType"/> names X) or "SEQUENCE { member Type, ... }"
    /// (<see cref="IdentToTypeMap"/>, keyed by member name).
    /// </summary>
    public sealed class SequenceTypeSpecNode : ParseTreeNode
    {
        public SequenceTypeSpecNode()
        {
            this.IdentToTypeMap = new Dictionary<string, PrimitiveTypeSpecNode>();
        }

        public PrimitiveTypeSpecNode BaseType { get; set; }
        public Dictionary<string, PrimitiveTypeSpecNode> IdentToTypeMap { get; private set; }

        public override IEnumerable<ParseTreeNode> Children
        {
            get
            {
                if (this.BaseType != null)
                {
                    yield return this.BaseType;
                }

                foreach (var item in this.IdentToTypeMap.Values)
                {
                    yield return item;
                }
            }
        }
    }
}
