using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Threading;


namespace Sytato.SearchEngine
{
	/// <summary>
    /// Provides static methods for merging the results of child readers for AND operations
	/// </summary>
	internal static class OperatorSearchResultReaderImpl
	{
        /// <summary>
        /// Merges the hit lists of all children into one ordered list. Each child's list must
        /// already be sorted and must not be empty, because the first MoveNext is verified. With
        /// children of 3 and 2 hits, the result has 5 hits.
        /// </summary>
        public static ReadOnlyCollection<SearchResultHit> MergeHits(
            IList<SearchResultReader> listReaders,
			IEnumerator<SearchResultHit>[] aEnumerators,
			PriorityQueue<int> queue)
		{
			int nChildCount = listReaders.Count;
			// With a single child the merge is skipped and its list is returned unchanged.
			if (nChildCount == 1)
			{
				return listReaders[0].GetHits();
			}

			#region perform a priority queue based merge sort to derive the merged hit list

			// initialize the priority queue based on the pages in the hit lists of the child readers
			int nTotalCount = 0;
			for (int i = 0; i < nChildCount; i++)
			{
				IList<SearchResultHit> listChildHits = listReaders[i].GetHits();
				// Checked addition throws OverflowException rather than sizing the merged list
				// with a wrapped count.
				nTotalCount = checked(nTotalCount + listChildHits.Count); //don't have more than Int32.MaxValue search hits

				System.Collections.Generic.IEnumerator<SearchResultHit> enumerator = listChildHits.GetEnumerator();
				aEnumerators[i] = enumerator;

				Verify.IsTrue(enumerator.MoveNext());
				// The queue holds child indices ordered by the hit each child's enumerator
				// currently points at; the head is the smallest.
				queue.Enqueue(i);
			}

			// now, do the merge 
			List<SearchResultHit> listMerged = new List<SearchResultHit>(nTotalCount);
			while (nTotalCount > 0)
			{
				int nNextChildIndex = queue.Peek();

				listMerged.Add(aEnumerators[nNextChildIndex].Current);
				nTotalCount = checked(nTotalCount - 1);

				if (aEnumerators[nNextChildIndex].MoveNext())
				{
                    // The head child moved to a later hit, so the queue reorders it instead of
                    // removing and adding it again.
                    queue.RepositionHead();
				}
				else
				{
                    queue.Dequeue();

					aEnumerators[nNextChildIndex].Dispose();
					// The slot is cleared so the shared array holds no spent enumerator before the
					// next merge.
					aEnumerators[nNextChildIndex] = null;
				}
			}

            return listMerged.AsReadOnly();

			#endregion
		}
	}


	/// <summary>
    /// A comparer for use with a priority queue that can access the "hit page index" of the current
	/// hit pointed at by a IEnumerator
	/// </summary>
	internal class HitListComparer : IComparer<int>
	{
		public HitListComparer(IEnumerator<SearchResultHit>[] aEnumerators)
		{
			m_aEnumerators = aEnumerators;
		}

		public int Compare(int x, int y)
		{
			return m_aEnumerators[x].Current.CompareTo(m_aEnumerators[y].Current);
		}

		private readonly IEnumerator<SearchResultHit>[] m_aEnumerators;
	}
}
