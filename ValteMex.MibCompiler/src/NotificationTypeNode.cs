using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// A NOTIFICATION-TYPE definition with the objects it carries.
    /// </summary>
    public sealed class NotificationTypeNode : ObjectDefinitionNode
    {
        public NotificationTypeNode()
        {
            this.Objects = new List<Token>();
        }

        public List<Token> Objects { get; private set; }
        public MibStatus Status { get; set; }
        public Token Reference { get; set; }
    }
}
