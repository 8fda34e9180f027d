/*
 * Points a reading plan at a single contents entry of a resource. LoadFromSessionReading turns a
 * session reading into one of these, and SaveToSessionReading writes it back, with the entry
 * stored as a string in ContentsEntry. The text range is derived from the entry on first request
 * and cached in m_range, while the title and link come straight from the entry.
 */
using System;

using Lorvinix.Documents.Contracts.ReadingPlans;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility.Logging;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan {
   public class ContentsEntryResourceReference : ResourceReference {
      private static readonly Logger Log = LogManager.GetLogger("ContentsEntryResourceReference");

      private readonly ResourceContentsEntry m_entry;
      private ResourceTextRange m_range;

      public ContentsEntryResourceReference(ResourceContentsEntry entry) {
         if (entry == null) {
            throw new ArgumentNullException("entry");
         }

         m_entry = entry;
      }

      /// <summary>
      /// Handles only readings that have a start entry and no end entry; a reading with both is
      /// left to ContentsEntryResourceReferenceRange. Any exception while loading is logged and
      /// null is returned, including the one the constructor throws when a null entry comes back.
      /// </summary>
      public static ResourceReference LoadFromSessionReading(ReadingPlanSessionReading reading, Resource resource) {
         if (! StringUtility.IsNullOrEmpty(reading.ContentsEntry) &&
            StringUtility.IsNullOrEmpty(reading.ContentsEntryEnd)) {

            try {
               return new ContentsEntryResourceReference(resource.LoadContentsEntry(reading.ContentsEntry) );
            }
            catch (Exception e) {
               Log.Error("Exception loading ContentsEntry from string: strReference=[" + reading.ContentsEntry + "], resourceId=[" + resource.ResourceId + "]\n" + e);
            }
         }
         return null;
      }

      public ResourceContentsEntry Entry {
         get { return m_entry; }
      }

      public override Resource Resource {
         get { return m_entry.Resource; }
      }

      public override ResourceTextRange TextRange {
         get {
            // Cached after the first computation; a null result is not cached, so it is computed
            // again on the next access.
            if (m_range != null) {
               return m_range;
            }
            m_range = ResourceUtility.CreateTextRangeFromContentsEntry(m_entry);
            return m_range;
         }
      }

      public override string RenderCurrentCulture(object objParameter) {
         return m_entry.Title;
      }

      public override RichTextLink CreateRichTextLink() {
         return new RichTextResourceLink() {
            ResourceId = m_entry.Resource.ResourceId,
            Position = m_entry.Position.SaveToString()
         };
      }

      /// <summary>
      /// Sets only ContentsEntry, which is the case LoadFromSessionReading accepts.
      /// </summary>
      public override ReadingPlanSessionReading SaveToSessionReading() {
         return new ReadingPlanSessionReading() {
            ContentsEntry = m_entry.SaveToString()
         };
      }

      public override string ToString() {
         return GetType() + ":" + m_entry;
      }
   }
}
