using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Sytato.Utility
{
	/// <summary>
	/// A view of part of a string: the owning string, an offset into it and a length.
	/// </summary>
	/// <remarks>Offsets taken and returned by the members that search or slice the segment (IndexOf, Substring,
	/// the indexer) are relative to the segment; Offset and the Redirect overloads use offsets into the owner.</remarks>
	public struct StringSegment : IEquatable<StringSegment>
	{
		/// <summary>
		/// An empty segment of the empty string.
		/// </summary>
		public static readonly StringSegment Empty = new StringSegment(string.Empty);

		/// <summary>
		/// Creates a segment that covers the whole string.
		/// </summary>
		public StringSegment(string owner)
			: this(owner, 0, owner == null ? 0 : owner.Length)
		{
		}

		/// <summary>
		/// Creates a segment from the offset to the end of the string.
		/// </summary>
		public StringSegment(string owner, int offset)
			: this(owner, offset, owner == null ? 0 : owner.Length - offset)
		{
		}

		/// <summary>
		/// Creates a segment of the string.
		/// </summary>
		public StringSegment(string owner, int offset, int length)
		{
			// A null owner is allowed only for an empty segment, like the default value.
			if (owner == null && (offset != 0 || length != 0))
				throw new ArgumentNullException("owner");
			if (offset < 0 || offset > (owner == null ? 0 : owner.Length))
				throw new ArgumentOutOfRangeException("offset");
			if (length < 0 || offset + length > (owner == null ? 0 : owner.Length))
				throw new ArgumentOutOfRangeException("length");

			m_owner = owner;
			m_offset = offset;
			m_length = length;
		}

		/// <summary>
		/// The string that this segment is part of.
		/// </summary>
		public string Owner
		{
			get { return m_owner; }
		}

		/// <summary>
		/// The offset of the segment in its owner.
		/// </summary>
		public int Offset
		{
			get { return m_offset; }
		}

		/// <summary>
		/// The number of characters in the segment.
		/// </summary>
		public int Length
		{
			get { return m_length; }
		}

		/// <summary>
		/// The character at the given index of the segment.
		/// </summary>
		public char this[int index]
		{
			get
			{
				if (index < 0 || index >= m_length)
					throw new ArgumentOutOfRangeException("index");
				return m_owner[m_offset + index];
			}
		}

		/// <summary>
		/// A segment of the same owner at the given offset (into the owner), to the end of the owner.
		/// </summary>
		public StringSegment Redirect(int offset)
		{
			return new StringSegment(m_owner, offset);
		}

		/// <summary>
		/// A segment of the same owner at the given offset (into the owner) and length.
		/// </summary>
		public StringSegment Redirect(int offset, int length)
		{
			return new StringSegment(m_owner, offset, length);
		}

		/// <summary>
		/// A segment of the same owner covering a capture (match or group) found in it.
		/// </summary>
		public StringSegment Redirect(Capture capture)
		{
			return new StringSegment(m_owner, capture.Index, capture.Length);
		}

		/// <summary>
		/// The part of the owner before this segment.
		/// </summary>
		public StringSegment Before()
		{
			return new StringSegment(m_owner, 0, m_offset);
		}

		/// <summary>
		/// The part of the owner after this segment.
		/// </summary>
		public StringSegment After()
		{
			return new StringSegment(m_owner, m_offset + m_length);
		}

		/// <summary>
		/// The overlap of two segments of the same owner; empty (at the later start) when they do not overlap.
		/// </summary>
		public StringSegment Intersect(StringSegment segment)
		{
			VerifySameOwner(segment);
			int nStart = Math.Max(m_offset, segment.m_offset);
			int nEnd = Math.Min(m_offset + m_length, segment.m_offset + segment.m_length);
			return new StringSegment(m_owner, nStart, Math.Max(nEnd - nStart, 0));
		}

		/// <summary>
		/// The smallest segment of the same owner that covers both segments.
		/// </summary>
		public StringSegment Union(StringSegment segment)
		{
			VerifySameOwner(segment);
			int nStart = Math.Min(m_offset, segment.m_offset);
			int nEnd = Math.Max(m_offset + m_length, segment.m_offset + segment.m_length);
			return new StringSegment(m_owner, nStart, nEnd - nStart);
		}

		/// <summary>
		/// The part of the segment from the index (relative to the segment) to its end.
		/// </summary>
		public StringSegment Substring(int index)
		{
			return Substring(index, m_length - index);
		}

		/// <summary>
		/// The part of the segment at the index (relative to the segment) and length.
		/// </summary>
		public StringSegment Substring(int index, int length)
		{
			if (index < 0 || index > m_length)
				throw new ArgumentOutOfRangeException("index");
			if (length < 0 || index + length > m_length)
				throw new ArgumentOutOfRangeException("length");
			return new StringSegment(m_owner, m_offset + index, length);
		}

		/// <summary>
		/// The index (relative to the segment) of the first occurrence of the character, or -1.
		/// </summary>
		public int IndexOf(char ch)
		{
			return IndexOf(ch, 0);
		}

		/// <summary>
		/// The index (relative to the segment) of the first occurrence of the character at or after startIndex, or -1.
		/// </summary>
		public int IndexOf(char ch, int startIndex)
		{
			if (startIndex < 0 || startIndex > m_length)
				throw new ArgumentOutOfRangeException("startIndex");
			int nIndex = m_owner.IndexOf(ch, m_offset + startIndex, m_length - startIndex);
			return nIndex < 0 ? -1 : nIndex - m_offset;
		}

		/// <summary>
		/// The index (relative to the segment) of the first occurrence of the string, or -1.
		/// </summary>
		public int IndexOf(string value, StringComparison comparison)
		{
			int nIndex = m_owner.IndexOf(value, m_offset, m_length, comparison);
			return nIndex < 0 ? -1 : nIndex - m_offset;
		}

		/// <summary>
		/// Searches the segment with the regular expression; the indexes of the match are into the owner.
		/// </summary>
		public Match Match(Regex regex)
		{
			return regex.Match(m_owner, m_offset, m_length);
		}

		/// <summary>
		/// Splits the segment at the matches of the regular expression.
		/// </summary>
		public IEnumerable<StringSegment> Split(Regex regex)
		{
			int nStart = m_offset;
			int nEnd = m_offset + m_length;
			for (Match match = regex.Match(m_owner, m_offset, m_length); match.Success; match = match.NextMatch())
			{
				// An empty match at the very start splits nothing off.
				if (match.Length == 0 && match.Index == nStart)
					continue;
				yield return new StringSegment(m_owner, nStart, match.Index - nStart);
				nStart = match.Index + match.Length;
			}
			yield return new StringSegment(m_owner, nStart, nEnd - nStart);
		}

		/// <summary>
		/// The segment without leading and trailing white space.
		/// </summary>
		public StringSegment Trim()
		{
			int nStart = m_offset;
			int nEnd = m_offset + m_length;
			while (nStart < nEnd && char.IsWhiteSpace(m_owner[nStart]))
				nStart++;
			while (nEnd > nStart && char.IsWhiteSpace(m_owner[nEnd - 1]))
				nEnd--;
			return new StringSegment(m_owner, nStart, nEnd - nStart);
		}

		/// <summary>
		/// The segment without leading white space.
		/// </summary>
		public StringSegment TrimStart()
		{
			int nStart = m_offset;
			int nEnd = m_offset + m_length;
			while (nStart < nEnd && char.IsWhiteSpace(m_owner[nStart]))
				nStart++;
			return new StringSegment(m_owner, nStart, nEnd - nStart);
		}

		/// <summary>
		/// Enumerates the characters of the segment.
		/// </summary>
		public IEnumerator<char> GetEnumerator()
		{
			for (int nIndex = m_offset; nIndex < m_offset + m_length; nIndex++)
				yield return m_owner[nIndex];
		}

		/// <summary>
		/// A segment that covers the whole string.
		/// </summary>
		public static implicit operator StringSegment(string owner)
		{
			return new StringSegment(owner);
		}

		/// <summary>
		/// The text of the segment.
		/// </summary>
		public override string ToString()
		{
			if (m_owner == null)
				return string.Empty;
			return m_offset == 0 && m_length == m_owner.Length ? m_owner : m_owner.Substring(m_offset, m_length);
		}

		/// <summary>
		/// Segments are equal when their texts are (ordinal), wherever they lie: the text comparisons
		/// find the differences between the words of two strings with it.
		/// </summary>
		public bool Equals(StringSegment other)
		{
			return m_length == other.m_length && (m_length == 0 || string.CompareOrdinal(m_owner, m_offset, other.m_owner, other.m_offset, m_length) == 0);
		}

		public override bool Equals(object obj)
		{
			return obj is StringSegment && Equals((StringSegment) obj);
		}

		public override int GetHashCode()
		{
			return StringComparer.Ordinal.GetHashCode(ToString());
		}

		public static bool operator ==(StringSegment left, StringSegment right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(StringSegment left, StringSegment right)
		{
			return !left.Equals(right);
		}

		private void VerifySameOwner(StringSegment segment)
		{
			if (!ReferenceEquals(m_owner, segment.m_owner) && !string.Equals(m_owner, segment.m_owner))
				throw new ArgumentException("The segments belong to different strings.", "segment");
		}

		readonly string m_owner;
		readonly int m_offset;
		readonly int m_length;
	}
}
