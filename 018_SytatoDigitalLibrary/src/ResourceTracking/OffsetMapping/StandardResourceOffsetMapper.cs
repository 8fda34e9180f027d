/*
 * Clamps indexed offsets into the resource's effective tracking range, which is computed once, on
 * the first Map call.
 */
using System;

namespace Sytato.DigitalLibrary.ResourceTracking.OffsetMapping {
	public class StandardResourceOffsetMapper : IOffsetMapper {
		readonly Resource m_resource;
		readonly Lazy<Tuple<int, int>> m_resourceRangeOffsets;

		public StandardResourceOffsetMapper(Resource resource) {
			m_resource = resource;
			m_resourceRangeOffsets = new Lazy<Tuple<int, int>>(() => {
				var effectiveRange = ResourceTrackingUtility.GetEffectiveTrackingRange(m_resource);
				// The utility returns (start, count). This converts it to (start, end), so (100,
				// 500) becomes (100, 600).
				return Tuple.Create(effectiveRange.Item1, effectiveRange.Item1 + effectiveRange.Item2);
			});
		}

		/// <summary>
		/// Maps to an offset inside the range of the resource
		/// </summary>
		public int Map(int indexedOffset) {
			var trackingStartIndex = m_resourceRangeOffsets.Value.Item1;
			var trackingEndIndex = m_resourceRangeOffsets.Value.Item2;

			// With range (100, 600), 50 maps to 100, 700 maps to 600, and 300 is unchanged.
			return Math.Min(Math.Max(indexedOffset, trackingStartIndex), trackingEndIndex);
		}

		public Tuple<int, int> MapSection(Tuple<int, int> sectionOffsets) {
			var start = sectionOffsets.Item1;
			var end = sectionOffsets.Item2;

			return Tuple.Create(Map(start), Map(end));
		}
	}
}
