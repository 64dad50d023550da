using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// An OBJECT-TYPE definition. Its syntax is either <see cref="PrimitiveType"/> or, for a table,
    /// <see cref="SequenceType"/>.
    /// </summary>
    public sealed class ObjectTypeNode : ObjectDefinitionNode
    {
        public ObjectTypeNode()
        {
            this.IndexObjects = new List<Token>();
        }

        public PrimitiveTypeSpecNode PrimitiveType { get; set; }
        public SequenceTypeSpecNode SequenceType { get; set; }
        public Token Units { get; set; }
        public MibAccess Access { get; set; }
        public MibStatus Status { get; set; }
        public Token Reference { get; set; }
        /// <summary>
        /// The row named by AUGMENTS, or null.
        /// </summary>
        public Token AugmentedRowObject { get; set; }
        public List<Token> IndexObjects { get; private set; }
        public bool LastIndexObjectIsImplied { get; set; }
        public Token DefaultValueToken { get; set; }
    }
}
