/*
 * Points a reading plan at a span of a resource that runs from one contents entry to another. The
 * constructor requires both entries to be non-null, distinct and from the same resource.
 * LoadFromSessionReading rebuilds the span from ContentsEntry and ContentsEntryEnd, and
 * SaveToSessionReading writes both back. The text range is built lazily by walking display
 * articles from the start entry's article through the end entry's articles, and is then cached.
 */
using System;

using Lorvinix.Documents.Contracts.ReadingPlans;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility.Logging;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan {
   public sealed class ContentsEntryResourceReferenceRange : ResourceReference {
      private static readonly Logger Log = LogManager.GetLogger("ContentsEntryResourceReferenceRange");

      private const string c_strSeparator = " - ";

      private readonly ResourceContentsEntry m_entryStart;
      private readonly ResourceContentsEntry m_entryEnd;
      private ResourceTextRange m_range;

      public ContentsEntryResourceReferenceRange(
         ResourceContentsEntry entryStart,
         ResourceContentsEntry entryEnd
         ) {
         if (entryStart == null) {
            throw new ArgumentNullException("entryStart");
         }

         if (entryEnd == null) {
            throw new ArgumentNullException("entryEnd");
         }

         // Equal entries are rejected here, which is why LoadFromSessionReading makes a
         // single-entry reference when the two saved strings match.
         if (entryStart.Equals(entryEnd)) {
            throw new ArgumentException("entryStart must not be the same entry as entryEnd");
         }

         if (entryStart.Resource.ResourceId != entryEnd.Resource.ResourceId) {
            throw new ArgumentException("entryStart and entryEnd must be from the same resources.  entryStart-resourceId=" + entryStart.Resource.ResourceId + ", entryEnd-resourceId=" + entryEnd.Resource.ResourceId);
         }

         m_entryStart = entryStart;
         m_entryEnd = entryEnd;
      }

      public static ResourceReference LoadFromSessionReading(ReadingPlanSessionReading reading, Resource resource) {
         if (! StringUtility.IsNullOrEmpty(reading.ContentsEntry) &&
            ! StringUtility.IsNullOrEmpty(reading.ContentsEntryEnd)) {

            try {
               // Identical strings yield a ContentsEntryResourceReference, so one saved string
               // never reaches the range constructor twice. Load failures, including the argument
               // checks thrown by the constructor, are logged and null is returned.
               if (reading.ContentsEntry == reading.ContentsEntryEnd) {
                  return new ContentsEntryResourceReference(resource.LoadContentsEntry(reading.ContentsEntry) );
               }
               return new ContentsEntryResourceReferenceRange(
                  resource.LoadContentsEntry(reading.ContentsEntry),
                  resource.LoadContentsEntry(reading.ContentsEntryEnd)
               );
            }
            catch (Exception e) {
               Log.Error("Exception loading ContentsEntryRange from string: strReference=[" + reading.ContentsEntry + "], resourceId=[" + resource.ResourceId + "]\n" + e);
            }
         }
         return null;
      }

      public override Resource Resource {
         get { return m_entryStart.Resource; }
      }

      public override ResourceTextRange TextRange {
         get {
            // This is checked before the cache, so a resource without text-range support gives
            // null on every call.
            if (! m_entryStart.Resource.SupportsTextRanges) {
               return null;
            }

            if (m_range != null) {
               return m_range;
            }

            var firstArticle = m_entryStart.Position.DisplayArticle;
            var tr = firstArticle.TextRange;
            // The first loop unions the ranges of the following articles until the next one
            // belongs to the end entry, has no contents entry, or does not exist. The second loop
            // then adds each consecutive article of the end entry. For articles A1 (start), A2
            // (another entry), A3 (end), A4 (end) and A5 (another entry), the first loop takes A1
            // and A2, the second adds A3 and A4, and the range stops before A5.
            while (firstArticle.NextArticle != null &&
               firstArticle.NextArticle.Position.ContentsEntry != null &&
               !firstArticle.NextArticle.Position.ContentsEntry.Equals(m_entryEnd)) {

               firstArticle = firstArticle.NextArticle;
               tr = tr.Union(firstArticle.TextRange);
            }

            // Descend, as far as possible, to the last article
            while (firstArticle.NextArticle != null &&
               firstArticle.NextArticle.Position.ContentsEntry != null &&
               firstArticle.NextArticle.Position.ContentsEntry.Equals(m_entryEnd)) {

               firstArticle = firstArticle.NextArticle;
               tr = tr.Union(firstArticle.TextRange);
            }

            m_range = tr;

            return m_range;
         }
      }

      public override string RenderCurrentCulture(object objParameter) {
         return m_entryStart.Title + c_strSeparator + m_entryEnd.Title;
      }

      public override RichTextLink CreateRichTextLink() {
         return new RichTextResourceLink() {
            ResourceId = m_entryStart.Resource.ResourceId,
            Position = m_entryStart.Position.SaveToString()
         };
      }

      public override ReadingPlanSessionReading SaveToSessionReading() {
         return new ReadingPlanSessionReading() {
            ContentsEntry = m_entryStart.SaveToString(),
            ContentsEntryEnd = m_entryEnd.SaveToString()
         };
      }
   }
}
