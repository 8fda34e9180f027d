namespace Sytato.DigitalLibrary.ResourceTracking.OffsetMapping {
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using Sytato.DigitalLibrary.ResourceTracking;
  using Sytato.Utility;

  /// <summary>
  /// Maps offsets in a host text onto a media resource. Runs of host offsets that point to the same
  /// media offset are merged into ranges first.
  /// </summary>
  public sealed class StandardToMediaResourceOffsetMapper : IOffsetMapper {
    /// <summary>
    /// List of mappings from host ranges to guest offsets.
    /// </summary>
    ReadOnlyCollection<OffsetRangeToMediaMapping> m_hostRangesToGuestOffsets;
    MediaResourceOffsetMapper m_mediaResourceOffsetMapper;

    /// <summary>
    /// hostToGuestOffsets must be non-empty and sorted by host offset, because
    /// CreateRangeToMediaMapping calls First and relies on that order.
    /// </summary>
    public StandardToMediaResourceOffsetMapper(ReadOnlyCollection<Tuple<int, int>> hostToGuestOffsets, MediaResourceOffsetMapper mediaResourceOffsetMapper) {
      m_hostRangesToGuestOffsets = CreateRangeToMediaMapping(hostToGuestOffsets);
      m_mediaResourceOffsetMapper = mediaResourceOffsetMapper;
    }

    public Tuple<int, int> MapSection(Tuple<int, int> hostSectionOffsets) {
      double startOffsetPercentage;
      var guestIndexedStart = MapHostOffsetToGuestOffset(hostSectionOffsets.Item1, true, out startOffsetPercentage);

      // OffsetRanges to an associated media tend to have large gaps
      // If the given range is within a gap, the first mapping in that range is required
      if (!guestIndexedStart.HasValue) {
        guestIndexedStart = GetFirstValidMediaOffsetWithinHostRange(hostSectionOffsets);
      }

      double endOffsetPercentage;
      var guestIndexedEnd = MapHostOffsetToGuestOffset(hostSectionOffsets.Item2, false, out endOffsetPercentage);
      if (!guestIndexedEnd.HasValue) {
        endOffsetPercentage = 1;
        // A fallback end is treated as the end of its media article, so the percentage is 1.
        guestIndexedEnd = GetLastValidMediaOffsetWithinHostRange(hostSectionOffsets);
      }

      Tuple<int, int> result = null;

      if (guestIndexedStart.HasValue && guestIndexedEnd.HasValue) {
        var start = m_mediaResourceOffsetMapper.Map(guestIndexedStart.Value, startOffsetPercentage);
        var end = m_mediaResourceOffsetMapper.Map(guestIndexedEnd.Value, endOffsetPercentage);
        result = Tuple.Create(start, end);
      }

      // The result is null when no mapped range overlaps the section at either end.
      return result; // Can be null.
    }

    int? MapHostOffsetToGuestOffset(int hostOffset, bool isStartOfRange, out double percentageOffsetWithinMedia) {
      // Int32.MaxValue is passed through as the open bottom edge, at 100%.
      if (hostOffset == Int32.MaxValue) {
        percentageOffsetWithinMedia = 1;
        return Int32.MaxValue;
      }

      foreach (var range in m_hostRangesToGuestOffsets) {
        var isSingleElementRange = range.RangeStart == range.RangeEnd;
        if (hostOffset >= range.RangeStart &&
            (isStartOfRange && !isSingleElementRange ? hostOffset < range.RangeEnd : hostOffset <= range.RangeEnd)) { // If we're at the beginning boundary of a multi-element range, we want to go to second range (it will hit at the end or if not already on a boundary it hits on it's start first).
          // For a range of 10 to 20, offset 15 gives 0.5. A single-offset range gives 0 at a start
          // and 1 at an end.
          percentageOffsetWithinMedia = isSingleElementRange ? (isStartOfRange ? 0 : 1) : ((double)(hostOffset - range.RangeStart)) / ((double)(range.RangeEnd - range.RangeStart));
          return range.MediaOffset;
        }
      }

      percentageOffsetWithinMedia = 0;
      return null; // Not in a 'mapped' range; need to go to the nearest article, or be on a boundary.
    }

    int? GetFirstValidMediaOffsetWithinHostRange(Tuple<int, int> hostSectionOffsets) {
      // A range counts only if it starts strictly inside the section, so a range that starts
      // exactly at a section boundary is not matched.
      var match = m_hostRangesToGuestOffsets
        .FirstOrDefault(x => x.RangeStart > hostSectionOffsets.Item1 && x.RangeStart < hostSectionOffsets.Item2);

      return match == null ? (int?)null : match.MediaOffset;
    }

    int? GetLastValidMediaOffsetWithinHostRange(Tuple<int, int> hostSectionOffsets) {
      var match = m_hostRangesToGuestOffsets.InReverse()
        .FirstOrDefault(x => x.RangeEnd > hostSectionOffsets.Item1 && x.RangeEnd < hostSectionOffsets.Item2);

      return match == null ? (int?)null : match.MediaOffset;
    }

    /// <summary>
    /// Merges consecutive pairs that share a media offset into ranges of host offsets. For example,
    /// (1,A),(5,A),(9,B) becomes [1..5]→A,[9..9]→B.
    /// </summary>
    private static ReadOnlyCollection<OffsetRangeToMediaMapping> CreateRangeToMediaMapping(ReadOnlyCollection<Tuple<int, int>> discreteOffsetMapping) {
      var rangeMapping = new List<OffsetRangeToMediaMapping>();

      var firstElement = discreteOffsetMapping.First();
      var previousOffsetPair = firstElement.Item2;
      var previousOffsetPairStart = firstElement.Item1;

      var tupleStart = previousOffsetPairStart;

      foreach (var offsetPair in discreteOffsetMapping) {
        if (offsetPair.Item2 != previousOffsetPair) {
          // A range is emitted when the media offset changes; the last run of pairs is
          // added after the loop.
          rangeMapping.Add(new OffsetRangeToMediaMapping(Tuple.Create(tupleStart, previousOffsetPairStart), previousOffsetPair));

          // Start a new range
          tupleStart = offsetPair.Item1;
          previousOffsetPair = offsetPair.Item2;
        }
        previousOffsetPairStart = offsetPair.Item1;
      }
      rangeMapping.Add(new OffsetRangeToMediaMapping(Tuple.Create(tupleStart, previousOffsetPairStart), previousOffsetPair));

      return rangeMapping.ToReadOnlyCollection();
    }

    sealed class OffsetRangeToMediaMapping {
      Tuple<int, int> m_range;
      int m_mediaOffset;

      public OffsetRangeToMediaMapping(Tuple<int, int> offsetRange, int mediaOffset) {
        m_range = offsetRange;
        m_mediaOffset = mediaOffset;
      }

      public int RangeStart { get { return m_range.Item1; } }
      public int RangeEnd { get { return m_range.Item2; } }
      public int MediaOffset { get { return m_mediaOffset; } }
    }
  }
}
