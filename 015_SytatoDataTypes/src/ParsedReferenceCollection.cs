using System;
using System.Collections.Generic;
using System.Linq;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes
{
	/// <summary>
	/// A list of parsed references.
	/// </summary>
	[Serializable()]
	[Sytato.Utility.ObjectiveCVisibleAttribute]
	public sealed class ParsedReferenceCollection : ReadOnlyListBase<ParsedReference>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="listParsedReferences">The parsed references.</param>
		/// <param name="nScore">The score for parsing the references.</param>
		public ParsedReferenceCollection(IList<ParsedReference> listParsedReferences, int nScore)
		{
			// The list is stored as given, not copied, so later changes to it by the caller show
			// through this collection; a null list is not rejected and fails only when Count or
			// the indexer is used.
			m_listParsedReferences = listParsedReferences;
			// The score is stored without any range check, and the shared Empty collection carries
			// a score of zero.
			m_nScore = nScore;
		}

		/// <summary>
		/// The number of items in the collection.
		/// </summary>
		public override int Count
		{
			// Count and the indexer read the stored list directly, so an out-of-range index fails
			// in that list's own indexer.
			get { return m_listParsedReferences.Count; }
		}

		/// <summary>
		/// Retrieves an item from the collection.
		/// </summary>
		/// <param name="index">The index of the item.</param>
		/// <returns>The item itself.</returns>
		public override ParsedReference this[int index]
		{
			get { return m_listParsedReferences[index]; }
		}

		/// <summary>
		/// The score for parsing the references.
		/// </summary>
		public int Score
		{
			get { return m_nScore; }
		}

		/// <summary>
		/// An empty, shared collection.
		/// </summary>
		public static readonly ParsedReferenceCollection Empty = new ParsedReferenceCollection(new ParsedReference[0], 0);

		private readonly IList<ParsedReference> m_listParsedReferences;
		private readonly int m_nScore;
	}
}
