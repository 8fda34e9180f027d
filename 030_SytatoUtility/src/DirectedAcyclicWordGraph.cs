using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sytato.Utility
{
	/// <summary>
	/// An immutable set of words stored as a directed acyclic word graph: a trie whose equal subtrees are shared, so
	/// large word lists with common endings stay small. Words are matched by ordinal character comparison.
	/// </summary>
	/// <remarks>
	/// The packed form (<see cref="ToPackedArray"/>, <see cref="Load"/>) is an array of edges. Each node is a run of
	/// consecutive edges, the root's run starting at index 0; an edge holds its UTF-16 character in bits 0-15, whether a
	/// word ends there in bit 16, whether it is the node's last edge in bit 17, and the index of its target node's first
	/// edge (0 when the target has no edges) in bits 18-31.
	/// </remarks>
	public sealed class DirectedAcyclicWordGraph
	{
		/// <summary>
		/// Creates the graph of the words (duplicates and null are ignored; the empty word is not stored).
		/// </summary>
		public static DirectedAcyclicWordGraph Create(IEnumerable<string> words)
		{
			if (words == null)
				throw new ArgumentNullException("words");

			var root = new Node();
			foreach (string word in words)
			{
				if (string.IsNullOrEmpty(word))
					continue;
				Node node = root;
				foreach (char ch in word)
				{
					Node child;
					if (!node.Children.TryGetValue(ch, out child))
						node.Children.Add(ch, child = new Node());
					node = child;
				}
				node.IsWord = true;
			}

			return new DirectedAcyclicWordGraph(Minimize(root, new Dictionary<string, Node>()));
		}

		/// <summary>
		/// Creates the graph from its packed form.
		/// </summary>
		/// <exception cref="FormatException">The array is not a packed graph.</exception>
		public static DirectedAcyclicWordGraph Load(uint[] packed)
		{
			if (packed == null)
				throw new ArgumentNullException("packed");
			var nodes = new Dictionary<int, Node>();
			return new DirectedAcyclicWordGraph(packed.Length == 0 ? new Node() : LoadNode(packed, 0, nodes));
		}

		/// <summary>
		/// Returns the packed form that <see cref="Load"/> reads.
		/// </summary>
		public uint[] ToPackedArray()
		{
			var edges = new List<uint>();
			var starts = new Dictionary<Node, int>();
			if (m_root.Children.Count != 0)
				PackNode(m_root, edges, starts);
			return edges.ToArray();
		}

		/// <summary>
		/// Returns whether the word is in the graph.
		/// </summary>
		public bool Contains(string word)
		{
			if (string.IsNullOrEmpty(word))
				return false;
			Node node = Find(word);
			return node != null && node.IsWord;
		}

		/// <summary>
		/// Returns the words that start with the prefix (all words for an empty prefix), in ordinal order.
		/// </summary>
		public IEnumerable<string> GetWordsMatchingPrefix(string prefix)
		{
			prefix = prefix ?? "";
			Node node = Find(prefix);
			if (node == null)
				yield break;

			var sb = new StringBuilder(prefix);
			foreach (string word in EnumerateWords(node, sb))
				yield return word;
		}

		private DirectedAcyclicWordGraph(Node root)
		{
			m_root = root;
		}

		private Node Find(string prefix)
		{
			Node node = m_root;
			foreach (char ch in prefix)
			{
				if (!node.Children.TryGetValue(ch, out node))
					return null;
			}
			return node;
		}

		private static IEnumerable<string> EnumerateWords(Node node, StringBuilder sb)
		{
			if (node.IsWord && sb.Length != 0)
				yield return sb.ToString();
			foreach (var pair in node.Children.OrderBy(x => x.Key))
			{
				sb.Append(pair.Key);
				foreach (string word in EnumerateWords(pair.Value, sb))
					yield return word;
				sb.Length--;
			}
		}

		// Replaces each subtree with the first equal one seen, so equal subtrees are shared.
		private static Node Minimize(Node node, Dictionary<string, Node> registry)
		{
			foreach (char ch in node.Children.Keys.ToList())
				node.Children[ch] = Minimize(node.Children[ch], registry);

			var signature = new StringBuilder(node.IsWord ? "1" : "0");
			foreach (var pair in node.Children.OrderBy(x => x.Key))
				signature.Append(pair.Key).Append(pair.Value.Id).Append(',');

			Node existing;
			if (registry.TryGetValue(signature.ToString(), out existing))
				return existing;
			node.Id = registry.Count;
			registry.Add(signature.ToString(), node);
			return node;
		}

		private static int PackNode(Node node, List<uint> edges, Dictionary<Node, int> starts)
		{
			int nStart;
			if (starts.TryGetValue(node, out nStart))
				return nStart;

			nStart = edges.Count;
			starts.Add(node, nStart);
			var children = node.Children.OrderBy(x => x.Key).ToList();
			edges.AddRange(new uint[children.Count]);
			for (int i = 0; i < children.Count; i++)
			{
				Node child = children[i].Value;
				int nChildStart = child.Children.Count == 0 ? 0 : PackNode(child, edges, starts);
				if (nChildStart >= 1 << 14)
					throw new InvalidOperationException("The graph is too large to pack.");
				edges[nStart + i] = children[i].Key | (child.IsWord ? c_uEndOfWord : 0) | (i == children.Count - 1 ? c_uLastEdge : 0) | ((uint) nChildStart << 18);
			}
			return nStart;
		}

		private static Node LoadNode(uint[] packed, int nStart, Dictionary<int, Node> nodes)
		{
			Node node;
			if (nodes.TryGetValue(nStart, out node))
				return node;

			node = new Node();
			nodes.Add(nStart, node);
			for (int i = nStart; ; i++)
			{
				if (i >= packed.Length)
					throw new FormatException("A node of the packed graph has no last edge.");
				uint uEdge = packed[i];
				int nChildStart = (int) (uEdge >> 18);
				// a node's end-of-word flag is on every edge into it, since equal subtrees are shared
				Node child = nChildStart == 0 ? new Node() : LoadNode(packed, nChildStart, nodes);
				child.IsWord = (uEdge & c_uEndOfWord) != 0;
				node.Children[(char) (uEdge & 0xFFFF)] = child;
				if ((uEdge & c_uLastEdge) != 0)
					break;
			}
			return node;
		}

		private sealed class Node
		{
			public Dictionary<char, Node> Children = new Dictionary<char, Node>();
			public bool IsWord;
			public int Id;
		}

		const uint c_uEndOfWord = 1u << 16;
		const uint c_uLastEdge = 1u << 17;

		readonly Node m_root;
	}
}
