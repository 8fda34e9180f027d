using System;
using System.Collections.Generic;
using Sytato.SearchEngine.Resource;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// This is a second pass over the list of search results that checks if
	/// the positions really do match the intended markup.
	/// </summary>
	/// <remarks>
	/// The more specific something is in markup ("101 john 3 16" is better than
	/// "john") the more certainty there is that noise is removed
	/// while preserving recall.
	///
	/// This is not necessary, but reduces noise in some types of searches at
	/// the expense of performance.
	/// </remarks>
	internal sealed class StandardMarkupMatcher : MarkupMatcher
	{
		#region Construction
		/// <summary>
		/// The document id starts at -1, which the argument checks never allow, so the first call
		/// always loads segments.
		/// </summary>
		internal StandardMarkupMatcher(
			IMarkupSearcher markupSearcher,
			ISimpleDocumentMetadataManager documentManager,
			IEnumerable<QueryTermMarkup> criteria,
			IWorkState state)
		{
			this.m_markupSearcher = markupSearcher;
			this.m_documentManager = documentManager;
			this.m_criteria = criteria;
			this.m_state = state;
			this.m_nCurrentDocument = -1;
			this.m_aValidSegmentsForCurrentDocument = null;
		}
		#endregion

		#region MarkupMatcher implementation
		/// <summary>
		/// The segment cache makes an instance stateful, so one instance must not be shared across
		/// threads.
		/// </summary>
		public override bool IsValidHitPosition(int nDocumentId, int nOffset, int nLength)
		{
			if (nDocumentId < 0)
			{
				throw new ArgumentOutOfRangeException("nDocumentId");
			}
			if (nOffset < 0)
			{
				throw new ArgumentOutOfRangeException("nOffset");
			}
			if (nLength < 0)
			{
				throw new ArgumentOutOfRangeException("nLength");
			}

			// we keep a cache of the last document we loaded from, because
			// we'll typically get many hits from a document as we iterate
			// over a score. This is only relevant for smaller document
			// sets, though.
			if (nDocumentId != this.m_nCurrentDocument)
			{
				// The current document id is recorded inside the call, so if the lookup throws,
				// the id is already updated while the segments still belong to the previous
				// document.
				this.m_aValidSegmentsForCurrentDocument = this.m_markupSearcher.GetMarkupRangesMatchingCriteria(
					this.m_state,
					this.m_documentManager.GetExternalDocumentId(this.m_nCurrentDocument = nDocumentId),
					this.m_criteria);
			}

			return FindHitPosition(this.m_aValidSegmentsForCurrentDocument, nOffset, nLength);
		}
		#endregion

		#region Implementation
		/// <summary>
		/// Binary search whether another range is covered by at least one of the given
		/// segments.
		/// </summary>
		private static bool FindHitPosition(TextSegment[] aSegments, int nOffset, int nLength)
		{
			// No segment list means no allowed region, so every hit is rejected.
			if (aSegments == null)
			{
				return false;
			}

			int low = 0, high = aSegments.Length - 1;

			while (low <= high)
			{
				var middle = (low + high) / 2;

				var segment = aSegments[middle];

				if (nOffset < segment.Offset)
				{
					high = middle - 1;
					continue;
				}

				if (nOffset > segment.Offset + segment.Length)
				{
					low = middle + 1;
					continue;
				}

				// this is a little bit trickier because they don't necessarily need to match exactly

				// trivial case
				if (nOffset + nLength <= segment.Offset + segment.Length)
				{
					return true;
				}

				// if one element to check
				if (low == high)
				{
					break;
				}

				// The hit's offset lies inside the middle segment, but the hit runs past its end.
				// Neighbours that also contain the offset may be longer, so the search widens step
				// by step around the middle until both sides leave that zone.
				for (int delta = 1; true; delta++)
				{
					bool bLeft = low <= middle - delta;
					bool bRight = middle + delta <= high;

					if (!bLeft && !bRight)
					{
						break;
					}

					if (bLeft)
					{
						var segmentLeft = aSegments[middle - delta];

						if (nOffset < segmentLeft.Offset)
						{
							throw new ArgumentOutOfRangeException("aSegments", "must be sorted ascending by offset then length");
						}

						if (nOffset > segmentLeft.Offset + segmentLeft.Length)
						{
							// this is past our range, so we won't find any more
							low = middle - delta + 1;
						}
						else if (nOffset + nLength <= segmentLeft.Offset + segmentLeft.Length)
						{
							// if our position matches, great.
							return true;
						}
					}

					if (bRight)
					{
						var segmentRight = aSegments[middle + delta];

						if (nOffset < segmentRight.Offset)
						{
							// this is past our range, so we won't find any more
							high = middle + delta - 1;
							// Segments further right start even later, so that side is closed and
							// only the left side keeps widening.
							continue;
						}

						if (nOffset > segmentRight.Offset + segmentRight.Length)
						{
							throw new ArgumentOutOfRangeException("aSegments", "must be sorted ascending by offset then length");
						}

						if (nOffset + nLength <= segmentRight.Offset + segmentRight.Length)
						{
							return true;
						}
					}
				}

				// The widening scan examined every segment that could hold the offset, so no
				// further halving can find a match.
				break;
			}

			// it definitely isn't there
			return false;
		}

		#endregion

		#region Implementation data
		private readonly IMarkupSearcher m_markupSearcher;
		private readonly ISimpleDocumentMetadataManager m_documentManager;
		private readonly IEnumerable<QueryTermMarkup> m_criteria;
		private readonly IWorkState m_state;
		private int m_nCurrentDocument;
		private TextSegment[] m_aValidSegmentsForCurrentDocument;
		#endregion

	}
}
