/*
 * Collects the per-module import groups of an imports clause.
 */
using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    public sealed class ImportsClauseNode : ParseTreeNode
    {
        public ImportsClauseNode()
        {
            this.ModuleImports = new List<ImportedTypesNode>();
        }

        public List<ImportedTypesNode> ModuleImports { get; private set; }

        /// <summary>
        /// Yields each group in list order; the list is created in the constructor and its setter
        /// is private, so outside code cannot make it null.
        /// </summary>
        public override IEnumerable<ParseTreeNode> Children
        {
            get
            {
                if (this.ModuleImports != null)
                {
                    foreach (var node in this.ModuleImports)
                    {
                        yield return node;
                    }
                }
            }
        }
    }
}
