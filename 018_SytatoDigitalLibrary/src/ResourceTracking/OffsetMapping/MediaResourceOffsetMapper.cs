/*
 * Maps indexed text offsets of a media resource onto a tracked scale on which each article after
 * the first display article occupies MediaArticleLength (10000) units. The list of article ranges
 * is built on first use. Each article's TextRange is read only when a loop reaches that article.
 * MapSection converts a start/end pair by interpolating within articles. Map places an offset at a
 * given fraction of its article.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DigitalLibrary.ResourceTracking;
using Sytato.Utility;


namespace Sytato.DigitalLibrary.ResourceTracking.OffsetMapping {
  public class MediaResourceOffsetMapper : IOffsetMapper {

    readonly Resource m_resource;
    Lazy<List<Lazy<Tuple<int, int>>>> m_cachedArticleIndexToArticleOffsets;
    public MediaResourceOffsetMapper(Resource resource) {
      m_resource = resource;
      m_cachedArticleIndexToArticleOffsets = new Lazy<List<Lazy<Tuple<int, int>>>>(() => {
        var lazyArticleRanges = new List<Lazy<Tuple<int, int>>>();
        // Index 0 of the list is the article after FirstDisplayArticle.
        for(var article=m_resource.FirstDisplayArticle.NextArticle;article!=null;article=article.NextArticle) { // Skip the overview.
          // The for-loop variable is shared across iterations, so each lambda needs its own copy.
          var lazyArticleReference = article;
          lazyArticleRanges.Add(new Lazy<Tuple<int, int>>(() => {
            var range = lazyArticleReference.TextRange;
            // The end is inclusive: IndexedOffset 100 with IndexedLength 50 gives (100, 149).
            return Tuple.Create(range.IndexedOffset, range.IndexedOffset + range.IndexedLength - 1);
          }));
        }
        return lazyArticleRanges;
      });
    }

    public Tuple<int, int> MapSection(Tuple<int, int> sectionOffsets) {
      var start = sectionOffsets.Item1;
      var end = sectionOffsets.Item2;

      // Empty and reversed sections are rejected.
      if (end <= start) {
        throw new InvalidOperationException("Section must end after it begins");
      }

      return ConvertIndexedOffsetsToTrackedOffsets(start, end);
    }

    public int Map(int mediaIndexedOffset, double percentageOfMediaRange) {
      var index = -1;
      for(var i = 0; i<m_cachedArticleIndexToArticleOffsets.Value.Count; i++) {
        var lazyIndexOffsets = m_cachedArticleIndexToArticleOffsets.Value[i];
        var offsets = lazyIndexOffsets.Value;
        var startIndexedOffset = offsets.Item1;
        var endIndexedOffset = offsets.Item2;
        if (mediaIndexedOffset >= startIndexedOffset && mediaIndexedOffset <= endIndexedOffset) {
          // An offset in article i=2 with percentage 0.5 maps to 2.5*10000 = 25000.
          index = (int)((i + percentageOfMediaRange) * ResourceTrackingUtility.MediaArticleLength);
          break;
        }
      }

      // An offset outside every article maps to the end of the scale, count*10000.
      return index >= 0 ? index : m_cachedArticleIndexToArticleOffsets.Value.Count * ResourceTrackingUtility.MediaArticleLength;
    }

    private Tuple<int, int> ConvertIndexedOffsetsToTrackedOffsets(int start, int end) {
      int? mappedStart = null;
      int? mappedEnd = null;
      var finalIndex = -1;
      var articleLength = ResourceTrackingUtility.MediaArticleLength;
      for (var i = 0; i < m_cachedArticleIndexToArticleOffsets.Value.Count; i++) {
        var lazyIndexOffsets = m_cachedArticleIndexToArticleOffsets.Value[i];
        var offsets = lazyIndexOffsets.Value;
        var startIndexedOffset = offsets.Item1;
        var endIndexedOffset = offsets.Item2;
        
        if (!mappedStart.HasValue && start < endIndexedOffset) {
          // The start falls in the first article whose end lies past it, and offsets before that
          // article clamp to its start. Article 1 at (200,299) with start 250 gives 10000 +
          // 50/99*10000 ≈ 15050.
          mappedStart = (int)((i * articleLength) + ((double)(Math.Max(start, startIndexedOffset) - startIndexedOffset) / ((double)(endIndexedOffset - startIndexedOffset)) * articleLength));
        }
        if (!mappedEnd.HasValue && end <= endIndexedOffset && mappedStart.HasValue) {
          // The end is mapped only once the start has been, and it is kept at least one unit past
          // the mapped start.
          mappedEnd = Math.Max((int)((i * articleLength) + ((double)(Math.Max(end, startIndexedOffset) - startIndexedOffset) / ((double)(endIndexedOffset - startIndexedOffset)) * articleLength)), mappedStart.Value + 1);
          break; // Both start and end had been mapped and intentionally create a range of at least 2 pixels long.
        }
        // This records the last article passed without breaking, which the MaxValue case below
        // uses.
        finalIndex = i;
      }

      // When end is Int32.MaxValue and finalIndex is 2, the end is 30000, the end of that article.
      if (!mappedEnd.HasValue && end == Int32.MaxValue) { // Bottom range.
        if (finalIndex >= 0) {
          mappedEnd = (int)((finalIndex + 1) * articleLength);
        }
      }

      return Tuple.Create(mappedStart.Value, mappedEnd.Value);
    }
  }
}
