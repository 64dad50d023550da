using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    /// <summary>
    /// A NOTIFICATION-GROUP definition with the notifications it groups.
    /// </summary>
    public sealed class NotificationGroupNode : ObjectDefinitionNode
    {
        public NotificationGroupNode()
        {
            this.GroupedObjects = new List<Token>();
        }

        public List<Token> GroupedObjects { get; private set; }
        public MibStatus Status { get; set; }
        public Token Reference { get; set; }
    }
}
