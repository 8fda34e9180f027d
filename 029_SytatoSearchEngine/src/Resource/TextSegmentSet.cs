using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.SearchEngine.Resource
{
	/// <summary>
	/// Represents a finite set of character offsets within a <see cref="Resource"/>. It is used to identify
	/// a subset of a <see cref="Synchronization.TextSource"/>.
	/// </summary>
	public class TextSegmentSet
	{
		/// <summary>
		/// Kept sorted by offset, with no two segments overlapping or touching; Add and the binary
		/// search rely on this.
		/// </summary>
		private List<TextSegment> m_listSegments;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextSegmentSet" /> class that is initially empty.
		/// </summary>
		public TextSegmentSet()
		{
			m_listSegments = new List<TextSegment>();
		}

		public TextSegmentSet(IEnumerable<TextSegment> segments)
		{
			// Assume that the segments are unioned/inclusive.
			m_listSegments = new List<TextSegment>();
			foreach (var seg in segments)
				Add(seg);
		}

		/// <summary>
		/// Adds the specified text segment to the set.
		/// </summary>
		/// <param name="segment">The text segment to add.</param>
		public void Add(TextSegment segment)
		{
			int nIndex;
			// On a miss the index is the sorted insertion point, so the insert keeps the list
			// ordered.
			if (FindOverlappingSegment(segment.Offset, out nIndex))
			{
				UnionSegmentAt(nIndex, segment);
			}
			else
			{
				m_listSegments.Insert(nIndex, segment);
			}

			// Merge any following segments that are now adjacent or overlapping.
			while (MergeSegmentsIfAdjacentOrOverlappingAt(nIndex))
			{
				// Do nothing.
			}
		}

		/// <summary>
		/// Both lists are sorted, so a single forward walk over the other list finds every overlap;
		/// an empty other set empties this set.
		/// </summary>
		public void IntersectWith(TextSegmentSet other)
		{
			if (m_listSegments.Count > 0)
			{
				var listResult = new List<TextSegment>();

				if (other.m_listSegments.Count > 0)
				{
					int nOtherStart = 0;
					for (int nThisIdx = 0; nThisIdx < m_listSegments.Count; ++nThisIdx)
					{
						int nThisEnd = m_listSegments[nThisIdx].Offset + m_listSegments[nThisIdx].Length;
						for (; nOtherStart < other.m_listSegments.Count; ++nOtherStart)
						{
							var segThat = other.m_listSegments[nOtherStart];

							if (segThat.Offset >= nThisEnd)
								break;

							int nThatEnd = segThat.Offset + segThat.Length;
							if (m_listSegments[nThisIdx].Offset < nThatEnd)
							{
								int nResStart = Math.Max(m_listSegments[nThisIdx].Offset, segThat.Offset);
								int nResEnd = Math.Min(nThisEnd, nThatEnd);
								Verify.IsTrue(nResStart < nResEnd);
								listResult.Add(new TextSegment(nResStart, nResEnd - nResStart));
							}
						}

						// If there was overlap go back one segment and test against the next this segment
						// so that segments overlapping more than one segment get completely processed.
						if (nOtherStart > 0)
							--nOtherStart;
					}
				}

				m_listSegments = listResult;
			}
		}

		/// <summary>
		/// A minus B is computed as A intersected with the complement of B over the range 0 to
		/// int.MaxValue.
		/// </summary>
		public void ExceptWith(TextSegmentSet other)
		{
			IntersectWith(other.GetComplement());
		}

		public TextSegment[] ToArray()
		{
			return m_listSegments.ToArray();
		}

		/// <summary>
		/// The whole range 0 to int.MaxValue stands for every offset.
		/// </summary>
		public static TextSegmentSet CreateUniversal()
		{
			return new TextSegmentSet(new List<TextSegment>{new TextSegment(0, int.MaxValue)});
		}

		private TextSegmentSet([NotNull] List<TextSegment> listSegments)
		{
			m_listSegments = listSegments;
		}

		[NotNull]
		internal TextSegmentSet GetComplement()
		{
			// Fills the gaps between segments, then the tail up to int.MaxValue; for segments 5-10
			// and 20-30 this gives 0-5, 10-20 and 30-MaxValue.
			var listComplement = new List<TextSegment>();
			int nLastEnd = 0;
			foreach (var seg in m_listSegments)
			{
				if (nLastEnd < seg.Offset)
					listComplement.Add(new TextSegment(nLastEnd, seg.Offset - nLastEnd));
				nLastEnd = seg.Offset + seg.Length;
			}

			if (nLastEnd != int.MaxValue)
				listComplement.Add(new TextSegment(nLastEnd, int.MaxValue - nLastEnd));

			return new TextSegmentSet(listComplement);
		}

		/// <summary>
		/// Grows the segment at the index to cover both itself and the given segment, e.g. 10
		/// (length 5) with 8 (length 3) gives 8 (length 7).
		/// </summary>
		private void UnionSegmentAt(int nIndex, TextSegment segment)
		{
			int nNewStart = m_listSegments[nIndex].Offset;
			int nNewLength = m_listSegments[nIndex].Length;

			// Before part of the combination.
			int nBefore = nNewStart - segment.Offset;
			if (nBefore > 0)
			{
				nNewLength += nBefore;
				nNewStart -= nBefore;
			}

			// After part of the combination.
			int nAfter = segment.Offset + segment.Length - (nNewStart + nNewLength);
			if (nAfter > 0)
				nNewLength += nAfter;

			if (m_listSegments[nIndex].Offset != nNewStart || m_listSegments[nIndex].Length != nNewLength)
				m_listSegments[nIndex] = new TextSegment(nNewStart, nNewLength);

			Verify.IsTrue(m_listSegments[nIndex].Offset <= segment.Offset);
			Verify.IsTrue(m_listSegments[nIndex].Offset + m_listSegments[nIndex].Length
				>= segment.Offset + segment.Length);
		}

		private bool MergeSegmentsIfAdjacentOrOverlappingAt(int nIndex)
		{
			if (nIndex < 0 || nIndex > m_listSegments.Count)
				throw new ArgumentOutOfRangeException("nIndex");

			if (nIndex + 1 < m_listSegments.Count)
			{
				// Check to see if the end of the current segment overlaps the next segment.
				if (m_listSegments[nIndex].Offset + m_listSegments[nIndex].Length >= m_listSegments[nIndex + 1].Offset)
				{
					UnionSegmentAt(nIndex, m_listSegments[nIndex + 1]);
					m_listSegments.RemoveAt(nIndex + 1);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A hit includes an offset one before a segment's start or exactly at its end, so touching
		/// segments are found and merged rather than inserted side by side.
		/// </summary>
		private bool FindOverlappingSegment(int nOffset, out int nIndex)
		{
			// Perform a binary search that allows overlapping areas.
			int nMin = 0;
			int nMax = m_listSegments.Count - 1;
			while (nMin <= nMax)
			{
				int nMid = (nMin + nMax) / 2;
				const int nOverlap = 1;
				TextSegment segment = m_listSegments[nMid];
				if (nOffset < segment.Offset - nOverlap)
				{
					nMax = nMid - 1;
				}
				else if (nOffset > segment.Offset + segment.Length)
				{
					nMin = nMid + 1;
				}
				else
				{
					nIndex = nMid;
					return true;
				}
			}

			nIndex = nMin;
			return false;
		}
	}
}
