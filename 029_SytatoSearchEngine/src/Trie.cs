using System;
using System.Collections.Generic;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Unbalanced, character-oriented 'Trie' implementation similar to a sorted n-ary tree.
	/// Children are stored in a sorted dictionary by letter.
	/// </summary>
	public class Trie<T>
	{
		/// <summary>
		/// Initializes a Trie
		/// </summary>
		/// <param name="maxNodeCount">
		/// After this many nodes have been added, the Trie
		/// will start deleting them (LRU, as a smart Trie user would expect)
		/// </param>
		/// <param name="managedNodeDepth">
		/// The depth at which ManagedNodes appear in the graph.  ManagedNodes
		/// are subject to LRU-out when m_maxNodeCount is reached.
		/// </param>
		public Trie(int maxNodeCount, int managedNodeDepth)
		{
			m_nMaxNodeCount = maxNodeCount;
			m_nManagedNodeDepth = managedNodeDepth;
			m_root = new();
		}


		#region inner classes

		/// <summary>
		/// A node; has a 'Value' property to be set and read.
		/// </summary>
		private class Node
		{
			/// <summary>
			/// Setting Value, even to default(T), marks the node as holding a value. HasValue
			/// separates such a node from one that only lies on another term's path.
			/// </summary>
			public T Value
			{
				get { return m_value; }
				set 
				{ 
					m_value = value; 
					m_bHasValue = true; 
				}
			}

			public bool HasValue
			{
				get { return m_bHasValue; }
			}

			public Node()
			{
			}

			public Node(char part)
			{
				m_character = part; 
			}

			public Node FindNodeWithPart(char part)
			{
				if (m_children != null && m_children.TryGetValue(part, out Node nodeChild)) return nodeChild;

				return null;
			}

			public void AddChild(Node newNode)
			{
				if (m_children == null)
					m_children = new SortedDictionary<char, Node>();
				
				// SortedDictionary.Add throws on a duplicate letter, so a child may only be added
				// after FindNodeWithPart has missed.
				m_children.Add(newNode.m_character, newNode);
			}

			protected IDictionary<char, Node> m_children;
			private T m_value;
			private readonly char m_character;
			private bool m_bHasValue;
		}


		/// <summary>
		/// A node with extra state that allows the parent Trie to deallocate
		/// it and its descendants later when low on memory.
		/// </summary>
		private class ManagedNode : Node
		{
			public ManagedNode(char part) : base(part)
			{
			}

			public void IncrementDescendantCount()
			{
				m_nDescendantCount++;
			}

			/// <summary>
			/// Returns how many nodes were counted under this node and drops them all at once. The
			/// node itself stays in the tree.
			/// </summary>
			public int DeleteChildren()
			{
				int nBefore = m_nDescendantCount;

				if (m_children != null)
				{
					m_children = null;
					m_nDescendantCount = 0;
				}

				return nBefore;
			}

			/// <summary>
			/// Call this once the node has left the list, so that a later MoveToFront adds it again
			/// instead of removing a list node the list no longer holds.
			/// </summary>
			public void ForgetConnectionToMruList()
			{
				m_nodeInMruList = null;
			}

			public void MoveToFront(LinkedList<ManagedNode> list)
			{
				if (m_nodeInMruList == null)
				{
					m_nodeInMruList = list.AddFirst(this);
				}
				else if (list.First != m_nodeInMruList)
				{
					list.Remove(m_nodeInMruList);
					list.AddFirst(m_nodeInMruList);
				}
			}

			private LinkedListNode<ManagedNode> m_nodeInMruList;
			private int m_nDescendantCount;
		}

		#endregion // inner classes


		#region public methods

		/// <summary>
		/// Find a term in the Trie; if not there, insert it
		/// </summary>
		/// <param name="term">the term to look for</param>
		/// <param name="fnGetValue">if the term is not found, add it to the Trie; this delegate is called to 
		/// obtain a T to add into the Trie.</param>
		/// <returns>the value of the node containing the term</returns>
		public T FindOrInsert(string term, Func<T> fnGetValue)
		{
			int found;
			Node parent;
			ManagedNode managedParent;

			found = FindTermPrefix(term, out parent, out managedParent);

			// A term whose whole path already exists but holds no value, such as a prefix of an
			// earlier term, gets its value here.
			if ((found != term.Length) || (!parent.HasValue))
			{
				bool bFirst = false;

				// Add nodes for remainder
				for (int i = found; i < term.Length; i++)
				{
					Node newNode;

					// Only the node at exactly this depth is managed. Nodes above it are never
					// freed, and terms shorter than depth + 1 never enter the MRU list.
					if (i == m_nManagedNodeDepth)
					{
						newNode = managedParent = new ManagedNode(term[i]);
					}
					else
					{
						newNode = new Node(term[i]);
					}

					parent.AddChild(newNode);
					parent = newNode;

					if (managedParent != null)
					{
						// Recency is refreshed once per insertion, while every new node added from
						// the managed node down adds to its count.
						if (!bFirst)
						{
							managedParent.MoveToFront(m_listOfManagedNodesByRecentUse);
							bFirst = true;
						}

						managedParent.IncrementDescendantCount();
					}

					m_nNodeCount++;

					if (m_nNodeCount > m_nMaxNodeCount)
					{
						FreeSomeNodes();
					}
				}

				parent.Value = fnGetValue();
			}

			return parent.Value;
		}


		/// <summary>
		/// Attempts to find a term in the Trie; returns true and the result in 
		/// 'result' if success (that is, the term exists in the Trie)
		/// </summary>
		public bool TryFind(string term, out T result)
		{
			int found;
			Node parent;
			ManagedNode managedParent;

			found = FindTermPrefix(term, out parent, out managedParent);

			// The result is meaningful only when true is returned. Lookups never refresh recency;
			// only insertions do.
			result = parent.Value;
			return ((found == term.Length) && (parent.HasValue));
		}

		#endregion public methods


		#region private methods

		/// <summary>
		/// Private; frees the least recently used ManagedNodes; deleting
		/// their children will free and make available all their child nodes.
		/// </summary>
		private void FreeSomeNodes()
		{
			LinkedListNode<ManagedNode> xNodeToFree = m_listOfManagedNodesByRecentUse.Last;
			int nNodesFreedSoFar = 0;

			// Evicts from the least recently used end until at least 50 nodes have been freed or
			// the list is empty.
			while ((xNodeToFree != null) && (nNodesFreedSoFar < 50))
			{
				ManagedNode nodeToFree = xNodeToFree.Value;
				nNodesFreedSoFar += nodeToFree.DeleteChildren();
				nodeToFree.ForgetConnectionToMruList();

				m_listOfManagedNodesByRecentUse.RemoveLast();
				xNodeToFree = m_listOfManagedNodesByRecentUse.Last;
			}

			m_nNodeCount -= nNodesFreedSoFar;
		}

		/// <summary>
		/// Private; does the heavy lifting, obtains the deepest node that matches the prefix
		/// (in node) and also returns how deep we went (in found).
		/// </summary>
		private int FindTermPrefix(string term, out Node node, out ManagedNode managedNode)
		{
			int nFoundDepth = 0;

			node = m_root;
			managedNode = null;

			for (; nFoundDepth < term.Length; nFoundDepth++)
			{
				Node nodeNext = node.FindNodeWithPart(term[nFoundDepth]);
				if (nodeNext == null) break;

				node = nodeNext;

				if (nFoundDepth == m_nManagedNodeDepth)
				{
					managedNode = nodeNext as ManagedNode;
				}
			}

			return nFoundDepth;
		}

		#endregion // private methods

		#region data

		private readonly Node m_root;
		private readonly int m_nManagedNodeDepth;
		private int m_nNodeCount;
		private readonly LinkedList<ManagedNode> m_listOfManagedNodesByRecentUse = new();
		private readonly int m_nMaxNodeCount;

		#endregion // data
	}
}
