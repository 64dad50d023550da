/*
 * Records one imported-module group: the module reference token and the imported names, kept apart
 * as type tokens and object tokens.
 */
using System.Collections.Generic;

namespace ValteMex.MibCompiler
{
    public sealed class ImportedTypesNode : ParseTreeNode
    {
        public ImportedTypesNode()
        {
            this.ImportedObjects = new List<Token>();
            this.ImportedTypes = new List<Token>();
        }

        public Token ModuleReference { get; set; }
        public List<Token> ImportedTypes { get; private set; }
        public List<Token> ImportedObjects { get; private set; }

        /// <summary>
        /// Yields nothing, because every imported name is kept as a token and not as a node.
        /// </summary>
        public override IEnumerable<ParseTreeNode> Children
        {
            get
            {
                yield break;
            }
        }
    }
}
