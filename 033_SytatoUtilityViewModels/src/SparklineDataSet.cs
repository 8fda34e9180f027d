using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	///   A collection of DataSegments.</summary>
	public sealed class SparklineDataSet
	{
		/// <summary>
		///   Initializes a new instance of the SparklineDataSet class using the specified segments.</summary>
		/// <param name="segments">
		///   The segments.</param>
		/// <exception cref="System.ArgumentNullException">
		///   <paramref name="segments" /> is null.</exception>
		public SparklineDataSet(IEnumerable<SparklineDataSegment> segments)
		{
			if (segments == null)
				throw new ArgumentNullException("segments");

			// The input is enumerated once into a read-only collection, so later changes to the
			// source do not alter the set.
			m_segments = segments.ToReadOnlyCollection();

			var lstSegmentGroupHas = new HashSet<int>();
			// Segments without items are skipped, so Items.Max never sees an empty list.
			foreach (var segment in m_segments.Where(s => s.Items.Count > 0))
			{
				int nGroupTotal = segment.Items.Sum();
				// A group is listed only if its total is nonzero; a group that shows up in several
				// segments is stored once.
				if (nGroupTotal != 0)
					lstSegmentGroupHas.Add(segment.SegmentGroup);

				m_itemCount += segment.Items.Count;
				m_hitCount += nGroupTotal;
				// m_max starts at 0, so a set with only negative values or no items reports a
				// MaxValue of 0.
				m_max = Math.Max(m_max, segment.Items.Max());
			}

			m_segmentGroupWithHits = lstSegmentGroupHas.ToList().AsReadOnly();
		}

		#region Public Properties

		/// <summary>
		///   Gets the segments.</summary>
		public ReadOnlyCollection<SparklineDataSegment> Segments
		{
			get { return m_segments; }
		}

		/// <summary>
		///   Gets a list of the segment groups that contain values greater than zero when added together.</summary>
		/// <value>
		///   The segment group with hits.</value>
		public ReadOnlyCollection<Int32> SegmentGroupWithHits
		{
			get { return m_segmentGroupWithHits; }
		}

		/// <summary>
		///   Gets the total item count.</summary>
		/// <value>
		///   The item count.</value>
		public int ItemCount
		{
			get { return m_itemCount; }
		}

		/// <summary>
		///   Gets the combined sum of every item in the set.</summary>
		/// <value>
		///   The hit count.</value>
		public int HitCount
		{
			get { return m_hitCount; }
		}

		/// <summary>
		///   Gets the max value.</summary>
		/// <value>
		///   The max value.</value>
		public int MaxValue
		{
			get { return m_max; }
		}

		#endregion

		/// <summary>
		///   Takes the item index and returns the segment it belongs to.</summary>
		/// <param name="index">
		///   The index of the item.</param>
		/// <returns>
		///   The segment.</returns>
		public SparklineDataSegment GetSegmentFromItemIndex(int index)
		{
			// The range check uses the sum of Items.Count, while the walk below steps by
			// segment.Count; if those differ the loop can end without a match and null is
			// returned.
			if (index < 0 || index >= m_itemCount)
				throw new ArgumentOutOfRangeException("index");

			SparklineDataSegment dataSegment = null;
			foreach (var segment in m_segments)
			{
				// Indexes count across segments in order; with segment counts 3 and 5, index 4
				// falls in the second segment.
				if (index < segment.Count)
				{
					dataSegment = segment;
					break;
				}

				index -= segment.Count;
			}

			return dataSegment;
		}

		/// <summary>
		///   Store the segments for time-based rendering.</summary>
		private readonly ReadOnlyCollection<SparklineDataSegment> m_segments;

		/// <summary>
		///   Store the item count for faster lookup than LINQ.Count().</summary>
		private readonly int m_itemCount;

		/// <summary>
		///   Store the highest hit count in the set.</summary>
		private readonly int m_max;

		/// <summary>
		///   Store the sum of all of the items in the set.</summary>
		private readonly int m_hitCount;

		/// <summary>
		///   List of segments that have values to show.</summary>
		private readonly ReadOnlyCollection<int> m_segmentGroupWithHits;
	}
}
