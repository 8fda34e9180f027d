using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.DataTypes;

namespace Sytato.SearchEngine.Resource
{
	/// <summary>
	/// Represents a consecutive and non-empty span of text overlapped by references, where consecutive spans
	/// are told apart by some distinction. For example, you might have references in the following spans:
	/// book name 0-8, chapter 8-9, verse 9-10.
	/// </summary>
	public sealed class TextSegmentReferences
	{
		/// <summary>
		/// The start never changes after construction; merging only moves the end forward.
		/// </summary>
		private readonly TextSegment m_tsStart;
		private TextSegment m_tsEnd;

		/// <summary>
		/// Exactly one of the reference list and the headword list is non-null, depending on which
		/// constructor ran.
		/// </summary>
		[CanBeNull]
		private readonly List<DataTypeReference> m_listReferences;

		[CanBeNull]
		private readonly List<string> m_listHeadwords;

		public TextSegmentReferences(TextSegment ts, DataTypeReference reference)
		{
			m_tsStart = ts;
			m_tsEnd = ts;
			m_listReferences = new List<DataTypeReference> { reference };
		}

		public TextSegmentReferences(TextSegment ts, string strHeadword)
		{
			m_tsStart = ts;
			m_tsEnd = ts;
			m_listHeadwords = new List<string> { strHeadword };
		}

		/// <summary>
		/// Gets the start of the span of text overlapped by these references.
		/// </summary>
		public TextSegment Start
		{
			get { return m_tsStart; }
		}

		/// <summary>
		/// Gets the end of the span of text overlapped by these references.
		/// </summary>
		public TextSegment End
		{
			get { return m_tsEnd; }
		}

		/// <summary>
		/// Gets the references that overlap the text segment.
		/// </summary>
		[CanBeNull]
		public ReadOnlyCollection<DataTypeReference> References
		{
			get { return (m_listReferences != null) ? m_listReferences.AsReadOnly() : null; }
		}

		/// <summary>
		/// Gets the headwords that overlap the text segment (for references into lexicons).
		/// </summary>
		[CanBeNull]
		public ReadOnlyCollection<string> Headwords
		{
			get { return (m_listHeadwords != null) ? m_listHeadwords.AsReadOnly() : null; }
		}

		/// <summary>
		/// Only valid on an instance built from a reference; the headword constructor leaves this
		/// list null.
		/// </summary>
		internal void AddReference(DataTypeReference reference)
		{
			m_listReferences.Add(reference);
		}

		/// <summary>
		/// Only valid on an instance built from a headword; the reference constructor leaves this
		/// list null.
		/// </summary>
		internal void AddHeadword(string strHeadword)
		{
			m_listHeadwords.Add(strHeadword);
		}

		/// <summary>
		/// Performs the same merge as <see cref="TryMergeSameOrAdjacent"/> but only enabled for identical offsets.
		/// </summary>
		internal bool TryMergeSame(TextSegmentReferences other)
		{
			// Only allow a merge if this ends with the same text segment that the other starts with.
			if (m_tsEnd != other.m_tsStart)
				return false;

			DoMerge(other);
			return true;
		}

		/// <summary>
		/// Adjacent means the end segment finishes exactly where the other starts, e.g. end 8-9
		/// (offset 8, length 1) and start 9-10.
		/// </summary>
		internal bool TryMergeSameOrAdjacent(TextSegmentReferences other)
		{
			// Only allow a merge if the text segments have the same offsets or if
			// their offsets are adjacent.
			if ((m_tsEnd.Offset + m_tsEnd.Length != other.m_tsStart.Offset) && (m_tsEnd != other.m_tsStart))
				return false;

			DoMerge(other);
			return true;
		}

		/// <summary>
		/// Merges the text segment references with the specified text segment references.
		/// </summary>
		/// <param name="other">The other text segment references to merge.</param>
		internal void Merge(TextSegmentReferences other)
		{
			DoMerge(other);
		}

		/// <summary>
		/// Takes the other's end and appends its items to whichever list this instance owns, so
		/// both instances must be of the same kind.
		/// </summary>
		private void DoMerge(TextSegmentReferences other)
		{
			m_tsEnd = other.m_tsEnd;

			if (m_listReferences != null)
				m_listReferences.AddRange(other.m_listReferences);

			if (m_listHeadwords != null)
				m_listHeadwords.AddRange(other.m_listHeadwords);
		}
	}
}
