/*
 * Root node of one parsed module: its name token, an optional imports clause, and its type and
 * object definitions in the order they were added.
 */
using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    public sealed class ModuleNode : ParseTreeNode
    {
        public Token ModuleName { get; set; }
        public ImportsClauseNode ImportsClause { get; set; }

        public ModuleNode()
        {
            this.TypeDefs = new List<TypeDefinitionNode>();
            this.ObjectDefs = new List<ObjectDefinitionNode>();
        }

        public List<TypeDefinitionNode> TypeDefs { get; private set; }
        public List<ObjectDefinitionNode> ObjectDefs { get; private set; }

        /// <summary>
        /// Children come in a fixed order: the imports clause if present, then each type
        /// definition, then each object definition; the name token is not a child.
        /// </summary>
        public override IEnumerable<ParseTreeNode> Children
        {
            get
            {
                if (this.ImportsClause != null)
                {
                    yield return this.ImportsClause;
                }

                foreach (var item in this.TypeDefs)
                {
                    yield return item;
                }

                foreach (var item in this.ObjectDefs)
                {
                    yield return item;
                }
            }
        }
    }
}
