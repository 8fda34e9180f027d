using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Threading;


namespace Sytato.SearchEngine
{
	/// <summary>
	/// A result reader that combines the results of its child readers; it owns and disposes them.
	/// </summary>
	internal abstract class OperatorSearchResultReaderBase : SearchResultReader
	{
		protected OperatorSearchResultReaderBase(IEnumerable<SearchResultReader> collReaders)
		{
			m_childReaders = collReaders.ToList().AsReadOnly();
			Verify.IsTrue(m_childReaders.Count > 0);
		}

		public ReadOnlyCollection<SearchResultReader> ChildReaders
		{
			get { return m_childReaders; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (SearchResultReader reader in m_childReaders)
					reader.Dispose();
			}
			base.Dispose(disposing);
		}

		readonly ReadOnlyCollection<SearchResultReader> m_childReaders;
	}

	/// <summary>
	/// Stops only at positions (document and section) where every child reader has a result, and
	/// where the derived class accepts the children's hits.
	/// </summary>
	internal abstract class OperatorAndSearchResultReaderBase : OperatorSearchResultReaderBase
	{
		protected OperatorAndSearchResultReaderBase(IEnumerable<SearchResultReader> collReaders)
			: base(collReaders)
		{
		}

		public override bool MoveToNextResult(IWorkState workState)
		{
			if (m_bAtEnd)
				return false;
			if (!m_bStarted)
				return MoveToResult(new SearchResultPosition(0, 0), workState);
			return MoveToResult(m_position.Successor, workState);
		}

		public override bool MoveToResult(SearchResultPosition posDesired, IWorkState workState)
		{
			m_bStarted = true;
			SearchResultPosition target = posDesired;
			while (!workState.Canceled)
			{
				// Every child moves to the target or beyond; a child beyond it raises the target.
				bool bAligned = true;
				foreach (SearchResultReader reader in ChildReaders)
				{
					if (!reader.MoveToResult(target, workState))
					{
						m_bAtEnd = true;
						return false;
					}
					if (reader.Position != target)
					{
						target = reader.Position;
						bAligned = false;
						break;
					}
				}

				if (bAligned)
				{
					m_position = target;
					if (OnCanReturnCurrentResult())
						return true;
					target = target.Successor;
				}
			}
			return false;
		}

		public override SearchResultPosition Position
		{
			get { return m_position; }
		}

		public override ReadOnlyCollection<SearchResultHit> GetHits()
		{
			return OnGetHits();
		}

		public override int GetDefaultDocumentSectionCount()
		{
			return ChildReaders.Min(r => r.GetDefaultDocumentSectionCount());
		}

		protected abstract bool OnCanReturnCurrentResult();

		protected abstract ReadOnlyCollection<SearchResultHit> OnGetHits();

		SearchResultPosition m_position;
		bool m_bStarted;
		bool m_bAtEnd;
	}

	/// <summary>
	/// An and-reader that returns a position when some choice of one hit from each child passes
	/// CanReturnHits; the hits of every such choice are returned in order.
	/// </summary>
	internal abstract class OperatorProximitySearchResultReaderBase : OperatorAndSearchResultReaderBase
	{
		protected OperatorProximitySearchResultReaderBase(IEnumerable<SearchResultReader> collReaders)
			: base(collReaders)
		{
		}

		protected abstract bool CanReturnHits(int[] anHitIndex, IList<SearchResultHit>[] alistHit);

		protected override bool OnCanReturnCurrentResult()
		{
			int nChildCount = ChildReaders.Count;
			IList<SearchResultHit>[] alistHit = ChildReaders.Select(r => (IList<SearchResultHit>) r.GetHits()).ToArray();
			SortedSet<SearchResultHit> setHits = new SortedSet<SearchResultHit>();
			if (alistHit.Any(l => l.Count == 0))
			{
				m_hits = setHits.ToList().AsReadOnly();
				return false;
			}

			// Every combination of one hit per child, counted like an odometer.
			int[] anHitIndex = new int[nChildCount];
			while (true)
			{
				if (CanReturnHits(anHitIndex, alistHit))
				{
					for (int i = 0; i < nChildCount; i++)
						setHits.Add(alistHit[i][anHitIndex[i]]);
				}

				int nChild = nChildCount - 1;
				while (nChild >= 0 && ++anHitIndex[nChild] == alistHit[nChild].Count)
				{
					anHitIndex[nChild] = 0;
					nChild--;
				}
				if (nChild < 0)
					break;
			}

			m_hits = setHits.ToList().AsReadOnly();
			return m_hits.Count > 0;
		}

		protected override ReadOnlyCollection<SearchResultHit> OnGetHits()
		{
			return m_hits;
		}

		ReadOnlyCollection<SearchResultHit> m_hits;
	}

	/// <summary>
	/// Returns each position where at least one child has a result, with the merged hits of those
	/// children.
	/// </summary>
	internal sealed class OperatorOrSearchResultReader : OperatorSearchResultReaderBase
	{
		public static OperatorOrSearchResultReader Create(IEnumerable<SearchResultReader> collReaders)
		{
			return new OperatorOrSearchResultReader(collReaders);
		}

		OperatorOrSearchResultReader(IEnumerable<SearchResultReader> collReaders)
			: base(collReaders)
		{
			m_abActive = new bool[ChildReaders.Count];
		}

		public override bool MoveToNextResult(IWorkState workState)
		{
			if (!m_bStarted)
				return MoveToResult(new SearchResultPosition(0, 0), workState);
			return MoveToResult(m_position.Successor, workState);
		}

		public override bool MoveToResult(SearchResultPosition posDesired, IWorkState workState)
		{
			bool bFirst = !m_bStarted;
			m_bStarted = true;
			bool bFound = false;
			for (int i = 0; i < ChildReaders.Count; i++)
			{
				SearchResultReader reader = ChildReaders[i];
				// A child already at or beyond the target stays where it is.
				if (!bFirst && m_abActive[i] && reader.Position >= posDesired)
				{
				}
				else if (bFirst || m_abActive[i])
				{
					m_abActive[i] = reader.MoveToResult(posDesired, workState);
				}

				if (m_abActive[i] && (!bFound || reader.Position < m_position))
				{
					m_position = reader.Position;
					bFound = true;
				}
			}
			return bFound && !workState.Canceled;
		}

		public override SearchResultPosition Position
		{
			get { return m_position; }
		}

		public override ReadOnlyCollection<SearchResultHit> GetHits()
		{
			List<SearchResultReader> listReaders = new List<SearchResultReader>();
			for (int i = 0; i < ChildReaders.Count; i++)
			{
				if (m_abActive[i] && ChildReaders[i].Position == m_position)
					listReaders.Add(ChildReaders[i]);
			}
			var aEnumerators = new IEnumerator<SearchResultHit>[listReaders.Count];
			return OperatorSearchResultReaderImpl.MergeHits(listReaders, aEnumerators, new PriorityQueue<int>(listReaders.Count, new HitListComparer(aEnumerators)));
		}

		public override int GetDefaultDocumentSectionCount()
		{
			return ChildReaders.Sum(r => r.GetDefaultDocumentSectionCount());
		}

		readonly bool[] m_abActive;
		SearchResultPosition m_position;
		bool m_bStarted;
	}

	/// <summary>
	/// Follows the first child; at each of its positions the derived class filters the first
	/// child's hits by the other children that have a result at the same position.
	/// </summary>
	internal abstract class OperatorExcludingSearchResultReaderBase : OperatorSearchResultReaderBase
	{
		protected OperatorExcludingSearchResultReaderBase(IEnumerable<SearchResultReader> collReaders)
			: base(collReaders)
		{
			m_anState = new int[ChildReaders.Count];
		}

		public override bool MoveToNextResult(IWorkState workState)
		{
			return ChildReaders[0].MoveToNextResult(workState) && SkipExcluded(workState);
		}

		public override bool MoveToResult(SearchResultPosition posDesired, IWorkState workState)
		{
			return ChildReaders[0].MoveToResult(posDesired, workState) && SkipExcluded(workState);
		}

		public override SearchResultPosition Position
		{
			get { return ChildReaders[0].Position; }
		}

		public override ReadOnlyCollection<SearchResultHit> GetHits()
		{
			return m_hits;
		}

		public override int GetDefaultDocumentSectionCount()
		{
			return ChildReaders[0].GetDefaultDocumentSectionCount();
		}

		/// <summary>
		/// The hits of the first child that remain, given the other children at this position;
		/// none left skips the position.
		/// </summary>
		protected abstract IList<SearchResultHit> FilterHits(IList<SearchResultHit> listHits, IList<SearchResultReader> listOthers);

		bool SkipExcluded(IWorkState workState)
		{
			while (!workState.Canceled)
			{
				SearchResultPosition position = ChildReaders[0].Position;
				List<SearchResultReader> listOthers = new List<SearchResultReader>();
				for (int i = 1; i < ChildReaders.Count; i++)
				{
					// State 0: not started, 1: has a current result, 2: exhausted.
					SearchResultReader reader = ChildReaders[i];
					if (m_anState[i] != 2 && (m_anState[i] == 0 || reader.Position < position))
						m_anState[i] = reader.MoveToResult(position, workState) ? 1 : 2;
					if (m_anState[i] == 1 && reader.Position == position)
						listOthers.Add(reader);
				}

				IList<SearchResultHit> listHits = FilterHits(ChildReaders[0].GetHits(), listOthers);
				if (listHits.Count != 0)
				{
					m_hits = listHits.ToList().AsReadOnly();
					return true;
				}
				if (!ChildReaders[0].MoveToNextResult(workState))
					return false;
			}
			return false;
		}

		readonly int[] m_anState;
		ReadOnlyCollection<SearchResultHit> m_hits;
	}

	/// <summary>
	/// Returns the positions of the first child where none of the other children has a result.
	/// </summary>
	internal sealed class OperatorAndNotSearchResultReader : OperatorExcludingSearchResultReaderBase
	{
		public OperatorAndNotSearchResultReader(IEnumerable<SearchResultReader> collReaders)
			: base(collReaders)
		{
		}

		protected override IList<SearchResultHit> FilterHits(IList<SearchResultHit> listHits, IList<SearchResultReader> listOthers)
		{
			return listOthers.Count == 0 ? listHits : new SearchResultHit[0];
		}
	}

	/// <summary>
	/// Keeps the hits of the first child at whose offset no other child has a hit.
	/// </summary>
	internal sealed class OperatorNotEqualsSearchResultReader : OperatorExcludingSearchResultReaderBase
	{
		public OperatorNotEqualsSearchResultReader(IEnumerable<SearchResultReader> collReaders)
			: base(collReaders)
		{
		}

		protected override IList<SearchResultHit> FilterHits(IList<SearchResultHit> listHits, IList<SearchResultReader> listOthers)
		{
			HashSet<int> setOffsets = new HashSet<int>(listOthers.SelectMany(r => r.GetHits()).Select(h => h.Offset));
			return listHits.Where(h => !setOffsets.Contains(h.Offset)).ToList();
		}
	}

	/// <summary>
	/// Base of the term readers that compare the hits of their children at one position: each
	/// child is a form of one word, and a hit of the first child is kept or dropped by whether the
	/// other children have a hit at the same offset.
	/// </summary>
	internal abstract class OperatorHitFilterSearchResultReaderBase : OperatorAndSearchResultReaderBase
	{
		protected OperatorHitFilterSearchResultReaderBase(IEnumerable<SearchResultReader> collReaders)
			: base(collReaders)
		{
		}

		protected abstract bool KeepHit(SearchResultHit hit, IList<HashSet<int>> listOtherOffsets);

		protected override bool OnCanReturnCurrentResult()
		{
			List<HashSet<int>> listOffsets = ChildReaders.Skip(1).Select(r => new HashSet<int>(r.GetHits().Select(h => h.Offset))).ToList();
			m_hits = ChildReaders[0].GetHits().Where(h => KeepHit(h, listOffsets)).ToList().AsReadOnly();
			return m_hits.Count > 0;
		}

		protected override ReadOnlyCollection<SearchResultHit> OnGetHits()
		{
			return m_hits;
		}

		ReadOnlyCollection<SearchResultHit> m_hits;
	}

	/// <summary>
	/// Keeps the hits of the first child at whose offset every other child has a hit too.
	/// </summary>
	internal sealed class OperatorAndEqualsSearchResultReader : OperatorHitFilterSearchResultReaderBase
	{
		public OperatorAndEqualsSearchResultReader(IEnumerable<SearchResultReader> collReaders)
			: base(collReaders)
		{
		}

		protected override bool KeepHit(SearchResultHit hit, IList<HashSet<int>> listOtherOffsets)
		{
			return listOtherOffsets.All(s => s.Contains(hit.Offset));
		}
	}

	/// <summary>
	/// Returns the positions where a hit of every child overlaps the hit of the first child.
	/// </summary>
	internal sealed class OperatorIntersectsSearchResultReader : OperatorProximitySearchResultReaderBase
	{
		public OperatorIntersectsSearchResultReader(IEnumerable<SearchResultReader> collReaders)
			: base(collReaders)
		{
		}

		protected override bool CanReturnHits(int[] anHitIndex, IList<SearchResultHit>[] alistHit)
		{
			SearchResultHit first = alistHit[0][anHitIndex[0]];
			for (int i = 1; i < anHitIndex.Length; i++)
			{
				if (!OperatorNotIntersectsSearchResultReader.IsOverlap(first, alistHit[i][anHitIndex[i]], false))
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Keeps the hits of the first child that overlap (or, for within, lie inside) no hit of the
	/// other children.
	/// </summary>
	internal sealed class OperatorNotIntersectsSearchResultReader : OperatorExcludingSearchResultReaderBase
	{
		public OperatorNotIntersectsSearchResultReader(IEnumerable<SearchResultReader> collReaders, bool bWithin)
			: base(collReaders)
		{
			m_bWithin = bWithin;
		}

		public static bool IsOverlap(SearchResultHit hit, SearchResultHit other, bool bWithin)
		{
			if (bWithin)
				return other.Offset <= hit.Offset && other.Offset + other.Length >= hit.Offset + hit.Length;
			return hit.Offset < other.Offset + Math.Max(other.Length, 1) && other.Offset < hit.Offset + Math.Max(hit.Length, 1);
		}

		protected override IList<SearchResultHit> FilterHits(IList<SearchResultHit> listHits, IList<SearchResultReader> listOthers)
		{
			List<SearchResultHit> listOtherHits = listOthers.SelectMany(r => r.GetHits()).ToList();
			return listHits.Where(h => !listOtherHits.Any(o => IsOverlap(h, o, m_bWithin))).ToList();
		}

		readonly bool m_bWithin;
	}

	/// <summary>
	/// Keeps the hits of the first child that no hit of another child lies near, in the
	/// direction and within the distance given for that child (as the proximity reader measures).
	/// </summary>
	internal sealed class OperatorNotProximitySearchResultReader : OperatorExcludingSearchResultReaderBase
	{
		public OperatorNotProximitySearchResultReader(ProximityDirection direction, IEnumerable<ProximityDistance?> distances, IEnumerable<SearchResultReader> collReaders)
			: base(collReaders)
		{
			m_direction = direction;
			m_distances = distances.ToList();
		}

		protected override IList<SearchResultHit> FilterHits(IList<SearchResultHit> listHits, IList<SearchResultReader> listOthers)
		{
			var listNear = listOthers.Select(r => new { Distance = m_distances[ChildReaders.IndexOf(r) - 1] ?? s_defaultDistance, Hits = r.GetHits() }).ToList();
			return listHits.Where(h => !listNear.Any(o => o.Hits.Any(hit => IsNear(h, hit, o.Distance)))).ToList();
		}

		bool IsNear(SearchResultHit previous, SearchResultHit current, ProximityDistance distance)
		{
			bool bWords = distance.Unit == ProximityUnit.Word;
			int nPreviousOffset = bWords ? previous.WordOffset : previous.Offset;
			int nCurrentOffset = bWords ? current.WordOffset : current.Offset;
			int nLeadingLength = nPreviousOffset < nCurrentOffset ? (bWords ? previous.WordLength : previous.Length) : (bWords ? current.WordLength : current.Length);
			int nDistance = nCurrentOffset - nPreviousOffset;
			if (nDistance > 0)
				nDistance = Math.Max(0, nDistance - nLeadingLength + 1);
			else if (nDistance < 0)
				nDistance = Math.Min(0, nDistance + nLeadingLength - 1);
			return ((m_direction & ProximityDirection.Before) == ProximityDirection.Before && distance.Minimum <= nDistance && nDistance <= distance.Maximum) ||
				((m_direction & ProximityDirection.After) == ProximityDirection.After && distance.Minimum <= -nDistance && -nDistance <= distance.Maximum);
		}

		static readonly ProximityDistance s_defaultDistance = new ProximityDistance(ProximityUnit.Character, 1, int.MaxValue);

		readonly ProximityDirection m_direction;
		readonly List<ProximityDistance?> m_distances;
	}
}
