/*
 * Points a reading plan at one display article of a resource. The title, text range and resource
 * are read from the article on each request with no caching, and a link targets the article's
 * position. Session readings store the article as a string in DisplayArticle.
 */
using System;

using Lorvinix.Documents.Contracts.ReadingPlans;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility.Logging;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan {
   public class DisplayArticleResourceReference : ResourceReference {
      private static readonly Logger Log = LogManager.GetLogger("DisplayArticleResourceReference");

      private readonly ResourceDisplayArticle m_article;

      public DisplayArticleResourceReference(ResourceDisplayArticle article) {
         if (article == null) {
            throw new ArgumentNullException("article");
         }

         m_article = article;
      }

      /// <summary>
      /// Handles only readings that have DisplayArticle set and DisplayArticleEnd empty; readings
      /// with both belong to DisplayArticleResourceReferenceRange. A failed load, including a null
      /// article rejected by the constructor, is logged and yields null.
      /// </summary>
      public static ResourceReference LoadFromSessionReading(ReadingPlanSessionReading reading, Resource resource) {
         if (! StringUtility.IsNullOrEmpty(reading.DisplayArticle) &&
            StringUtility.IsNullOrEmpty(reading.DisplayArticleEnd)) {

            try {
               return new DisplayArticleResourceReference(resource.LoadDisplayArticle(reading.DisplayArticle) );
            }
            catch (Exception e) {
               Log.Error("Exception loading DisplayArticle from string: strReference=[" + reading.DisplayArticle + "], resourceId=[" + resource.ResourceId + "]\n" + e);
            }
         }
         return null;
      }

      public ResourceDisplayArticle Article {
         get { return m_article; }
      }

      public override Resource Resource {
         get { return m_article.Resource; }
      }

      public override ResourceTextRange TextRange {
         get { return m_article.TextRange; }
      }

      public override string RenderCurrentCulture(object objParameter) {
         return m_article.Title;
      }

      public override RichTextLink CreateRichTextLink() {
         return new RichTextResourceLink() {
            ResourceId = m_article.Resource.ResourceId,
            Position = m_article.Position.SaveToString()
         };
      }

      /// <summary>
      /// Sets only DisplayArticle, which is the case LoadFromSessionReading accepts.
      /// </summary>
      public override ReadingPlanSessionReading SaveToSessionReading() {
         return new ReadingPlanSessionReading() {
            DisplayArticle = m_article.SaveToString()
         };
      }

      public override string ToString() {
         return GetType() + ":" + m_article;
      }
   }
}
