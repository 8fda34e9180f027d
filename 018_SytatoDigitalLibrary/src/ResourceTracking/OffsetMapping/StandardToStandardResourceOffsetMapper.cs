/*
 * Maps a host section to guest offsets through a list of (host, guest) offset pairs, mapping each
 * end of the section on its own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.ResourceTracking;

namespace Sytato.DigitalLibrary.ResourceTracking.OffsetMapping {
	public sealed class StandardToStandardResourceOffsetMapper : IOffsetMapper {
		/// <summary>
		/// List of tuples, mapping host offsets to guest offsets.
		/// </summary>
		readonly ReadOnlyCollection<Tuple<int, int>> m_hostToGuestOffsets;

		public StandardToStandardResourceOffsetMapper(ReadOnlyCollection<Tuple<int, int>> hostToGuestOffsets) {
			m_hostToGuestOffsets = hostToGuestOffsets;
		}

		public Tuple<int, int> MapSection(Tuple<int, int> hostSectionOffsets) {
			return Tuple.Create(
				MapHostOffsetToGuestOffset(hostSectionOffsets.Item1),
				MapHostOffsetToGuestOffset(hostSectionOffsets.Item2)
			);
		}

		/// <summary>
		/// With pairs in ascending host order, e.g. (10,1),(20,2),(30,3): 10 maps to 1, 15 maps to
		/// 2, and 35 maps to 3 through the last-pair rule. Int32.MaxValue passes through unchanged.
		/// </summary>
		int MapHostOffsetToGuestOffset(int hostOffset) {
			if (hostOffset == Int32.MaxValue) { // Top edge.
				return Int32.MaxValue;
			}

			if (hostOffset >= m_hostToGuestOffsets.Last().Item1) { // Region after the last article, so all target the last article.
				return m_hostToGuestOffsets.Last().Item2;
			}

			foreach (var pair in m_hostToGuestOffsets) {
				if (hostOffset <= pair.Item1) {
					return pair.Item2;
				}
			}

			throw new InvalidOperationException("How is this possible?");
		}
	}
}
