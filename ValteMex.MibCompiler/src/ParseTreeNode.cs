/*
 * Gives every parse tree node a depth-first, pre-order search over itself and its Children,
 * filtered by node type and a predicate.
 */
namespace ValteMex.MibCompiler {
	using System;
	using System.Collections.Generic;

	public abstract class ParseTreeNode  {
		public abstract IEnumerable<ParseTreeNode> Children { get; } 

		public IEnumerable<T> GetNodesOfType<T>() where T : ParseTreeNode {
			return GetNodesOfType<T>(x => true);
		}

		/// <summary>
		/// The node itself is yielded before its descendants. Iterators make the walk lazy, so the
		/// tree is visited only as far as the caller enumerates.
		/// </summary>
		public IEnumerable<T> GetNodesOfType<T>(Predicate<T> nodeP) where T : ParseTreeNode {
			var thisNode = this as T;
			if(thisNode != null && nodeP(thisNode))
				yield return thisNode;

			foreach(var child in Children) {
				foreach(var n in child.GetNodesOfType<T>(nodeP))
					yield return n;
			}
		}

		/// <summary>
		/// Returns the first match in pre-order, or null when nothing matches.
		/// </summary>
		public T GetSingleNodeOfType<T>(Predicate<T> nodeP) where T : ParseTreeNode {
			foreach(var n in GetNodesOfType<T>(nodeP)) {
				return n;
			}
			return default(T);
		}

		public T GetSingleNodeOfType<T>() where T : ParseTreeNode {
			return GetSingleNodeOfType<T>(x => true);
		}
	}
}
