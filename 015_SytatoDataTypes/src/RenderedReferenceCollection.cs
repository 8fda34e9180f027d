using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes
{
	/// <summary>
	/// A list of rendered references.
	/// </summary>
	[Serializable()]
	[Sytato.Utility.ObjectiveCVisibleAttribute]
	public sealed class RenderedReferenceCollection : ReadOnlyListBase<RenderedReference>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="listRenderedReferences">The rendered references.</param>
		public RenderedReferenceCollection(IList<RenderedReference> listRenderedReferences)
		{
			// The list is kept as given rather than copied, so the collection reflects any later
			// change the caller makes to it; a null list fails only once Count, the indexer or
			// ToString touches it.
			m_listRenderedReferences = listRenderedReferences;
		}

		/// <summary>
		/// The number of items in the collection.
		/// </summary>
		public override int Count
		{
			get { return m_listRenderedReferences.Count; }
		}

		/// <summary>
		/// Retrieves an item from the collection.
		/// </summary>
		/// <param name="index">The index of the item.</param>
		/// <returns>The item itself.</returns>
		public override RenderedReference this[int index]
		{
			get { return m_listRenderedReferences[index]; }
		}

		/// <summary>
		/// Retrieves the text of the collection.
		/// </summary>
		/// <returns>The collection's text.</returns>
		public override string ToString()
		{
			// Each rendered reference already includes its own text before and after, so the
			// result depends on the separator, if any, that StringUtility.Join places between
			// items.
			return StringUtility.Join(EnumerableUtility.ToStrings(m_listRenderedReferences));
		}

		/// <summary>
		/// An empty, shared collection.
		/// </summary>
		public static readonly RenderedReferenceCollection Empty = new RenderedReferenceCollection(new RenderedReference[0]);

		private readonly IList<RenderedReference> m_listRenderedReferences;
	}
}
