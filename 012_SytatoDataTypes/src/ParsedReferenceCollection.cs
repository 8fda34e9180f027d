/*
 * Wraps a list of parsed references, together with an integer score, as a read-only list.
 */
using System;
using System.Collections.Generic;
using Wintellect.PowerCollections;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	[Serializable]
	[ObjectiveCVisible]
	public sealed class ParsedReferenceCollection : ReadOnlyListBase<ParsedReference>
	{
		public ParsedReferenceCollection( IList<ParsedReference> listParsedReferences, int nScore )
		{
			// The caller's list is kept, not copied, so changes made to it afterwards show through
			// Count and the indexer.
			m_listParsedReferences = listParsedReferences;
			m_nScore = nScore;
		} // ParsedReferenceCollection

		#region From ReadOnlyListBase<ParsedReference>

		public override int Count { get { return m_listParsedReferences.Count; } }

		public override ParsedReference this[int index]
		{
			get { return m_listParsedReferences[index]; }
		} // this[index]

		#endregion From ReadOnlyListBase<ParsedReference>

		public int Score { get { return m_nScore; } }

		readonly IList<ParsedReference> m_listParsedReferences;

		readonly int m_nScore;

		/// <summary>
		/// Shared empty result backed by a zero-length array, with a score of 0.
		/// </summary>
		public static readonly ParsedReferenceCollection Empty =
			new ParsedReferenceCollection( new ParsedReference[0], 0 );
	} // class ParsedReferenceCollection
} // namespace Sytato.DataTypes
