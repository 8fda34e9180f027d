/*
 * Points a reading plan at a span of a resource that runs from one display article to another. The
 * constructor requires both articles to be non-null, different and from the same resource. Session
 * readings store the two articles as strings in DisplayArticle and DisplayArticleEnd. The text
 * range joins the first article's start with the last article's end and is cached after the first
 * request.
 */
using System;

using Lorvinix.Documents.Contracts.ReadingPlans;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility.Logging;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan {
   public class DisplayArticleResourceReferenceRange : ResourceReference {
      private static readonly Logger Log = LogManager.GetLogger("DisplayArticleResourceReferenceRange");

      private const string c_strSeparator = " - ";

      private readonly ResourceDisplayArticle m_articleStart;
      private readonly ResourceDisplayArticle m_articleEnd;
      private ResourceTextRange m_range;

      public DisplayArticleResourceReferenceRange(
         ResourceDisplayArticle articleStart,
         ResourceDisplayArticle articleEnd
         ) {
         if (articleStart == null) {
            throw new ArgumentNullException("articleStart");
         }

         if (articleEnd == null) {
            throw new ArgumentNullException("articleEnd");
         }

         if (articleStart.Equals(articleEnd)) {
            throw new ArgumentException("articleStart and articleEnd must be different articles");
         }

         if (articleStart.Resource.ResourceId != articleEnd.Resource.ResourceId) {
            throw new ArgumentException("articleStart and articleEnd must be from the same resources.  articleStart-resourceId=" + articleStart.Resource.ResourceId + ", articleEnd-resourceId=" + articleEnd.Resource.ResourceId);
         }

         m_articleStart = articleStart;
         m_articleEnd = articleEnd;
      }

      /// <summary>
      /// Identical start and end strings are not special-cased here. If they load to equal
      /// articles, the constructor throws, and the exception is logged and null is returned, as for
      /// any other load failure.
      /// </summary>
      public static ResourceReference LoadFromSessionReading(ReadingPlanSessionReading reading, Resource resource) {
         if (! StringUtility.IsNullOrEmpty(reading.DisplayArticle) &&
            ! StringUtility.IsNullOrEmpty(reading.DisplayArticleEnd)) {
            try {
                  return new DisplayArticleResourceReferenceRange(
                     resource.LoadDisplayArticle(reading.DisplayArticle),
                     resource.LoadDisplayArticle(reading.DisplayArticleEnd) );
            }
            catch (Exception e) {
               Log.Error("Exception loading LoadDisplayArticle from string: strReference=[" + reading.DisplayArticle + "], resourceId=[" + resource.ResourceId + "]\n" + e);
            }
         }
         return null;
      }

      public override Resource Resource {
         get { return m_articleStart.Resource; }
      }

      public override ResourceTextRange TextRange {
         get {
            // This is checked before the cache, so a resource without text-range support gives
            // null on every call.
            if (! m_articleStart.Resource.SupportsTextRanges) {
               return null;
            }

            if (m_range != null) {
               return m_range;
            }
            // Joins the start of the first article's range with the end of the last article's
            // range, so everything between them is covered without visiting the articles in
            // between.
            m_range = m_articleStart.TextRange.Start.Union(m_articleEnd.TextRange.End);
            return m_range;
         }
      }

      public override string RenderCurrentCulture(object objParameter) {
         return m_articleStart.Title + c_strSeparator + m_articleEnd.Title;
      }

      /// <summary>
      /// The link targets only the start article's position; the end article is not part of the
      /// link.
      /// </summary>
      public override RichTextLink CreateRichTextLink() {
         return new RichTextResourceLink() {
            ResourceId = m_articleStart.Resource.ResourceId,
            Position = m_articleStart.Position.SaveToString()
         };
      }

      public override ReadingPlanSessionReading SaveToSessionReading() {
         return new ReadingPlanSessionReading() {
            DisplayArticle = m_articleStart.SaveToString(),
            DisplayArticleEnd = m_articleEnd.SaveToString()
         };
      }
   }
}
