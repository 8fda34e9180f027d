using System;
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
	/// <summary>Collection of TextTermGroups of contiguous bucket term ids grouped into ranges</summary>
	/// <remarks>Treats the data as IBucketTermIdCollection by buckets, NOT by word.
	/// </remarks>
	sealed class BucketRangeTextTermGroupCollection : TextTermGroupCollectionBase
	{
		/// <summary>Container for a range of bucket term ids</summary>
		private readonly struct TermIdRange
		{
			public TermIdRange(int nStartTermId, int nEndTermId)
			{
				StartTermId = nStartTermId;
				EndTermId = nEndTermId;
			}

			public int StartTermId { get; }
			public int EndTermId { get; }
		}

		/// <summary>Creates a new instance</summary>
		public BucketRangeTextTermGroupCollection()
		{
			m_listTerms = new List<TermIdRange>();
		}

		/// <summary>Adds a bucket term id to the collection</summary>
		/// <remarks>Not supported yet</remarks>
		public override void Add(BucketTermId termId)
		{
			throw new NotSupportedException();
		}

		/// <summary>Adds all bucket term ids in the bucket to the collection</summary>
		/// <param name="nBucketId">The bucket id</param>
		public override void AddAllBucketTermIds(int nBucketId)
		{
			int nIndex;
			// The comparer places a range before the id when it ends below it, after it when it
			// starts above it, and matches when the range contains the id.
			if (ListUtility.BinarySearchForKey(m_listTerms, nBucketId, static (tir, bi) =>
				tir.EndTermId < bi ? -1 : tir.StartTermId > bi ? 1 : 0, out nIndex) == 0)
			{
				// A new id joins a neighboring range only when it is adjacent to it. For example,
				// with ranges 1-3 and 5-7, adding 4 merges them into one range 1-7.
				bool bCoalesceWithPrevious = ((nIndex > 0) && (m_listTerms[nIndex - 1].EndTermId == nBucketId - 1));
				bool bCoalesceWithNext = ((nIndex < (m_listTerms.Count - 1)) && (m_listTerms[nIndex].StartTermId == nBucketId + 1));

				if (bCoalesceWithPrevious && bCoalesceWithNext)
				{
					m_listTerms[nIndex - 1] = new TermIdRange(m_listTerms[nIndex - 1].StartTermId, m_listTerms[nIndex].EndTermId);
					m_listTerms.RemoveAt(nIndex);
				}
				else if (bCoalesceWithPrevious)
				{
					m_listTerms[nIndex - 1] = new TermIdRange(m_listTerms[nIndex - 1].StartTermId, nBucketId);
				}
				else if (bCoalesceWithNext)
				{
					m_listTerms[nIndex] = new TermIdRange(nBucketId, m_listTerms[nIndex].EndTermId);
				}
				else
				{
					m_listTerms.Insert(nIndex, new TermIdRange(nBucketId, nBucketId));
				}

				// Counts individual ids rather than ranges, so Count matches the number of groups
				// the enumerator yields.
				m_nCount++;
			}
		}


		/// <summary>Yields one TextTermGroup for each bucket</summary>
		protected override IEnumerator<TextTermGroup> OnGetEnumerator()
		{
			// Expands each inclusive range back into one group per id, in ascending id order.
			foreach (TermIdRange range in m_listTerms)
				for (int nBucketId = range.StartTermId; nBucketId <= range.EndTermId; nBucketId++)
					yield return new TextTermGroup(nBucketId, null);
		}


		/// <summary>Gets the number of TextTermGroups in the collection by returning the number of bucket term ids</summary>
		protected override int OnGetCount()
		{
			return m_nCount;
		}

		private readonly List<TermIdRange> m_listTerms;
		private int m_nCount;
	}
}
