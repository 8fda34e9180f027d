/*
 * Carries one resource's inline search hits together with the text ranges shown as context around
 * them, and resolves titles and links for a given offset. InlineSearchResults is immutable.
 * GetTitleForOffsetLength uses the milestone index to map an offset and length to a text range,
 * then renders milestone references, the display article title and a serialized link. Without a
 * milestone index, as in Empty, every title output stays an empty string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes.Bible;
using Sytato.RichText;
using Sytato.Utility;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.RichText;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    [ObjectiveCVisible]
    public sealed class ContextualizedRange : IComparable<ContextualizedRange>
    {
        public ContextualizedRange(int offset, int length)
        {
            m_offset = offset;
            m_length = length;
        }

        public int Offset
        {
            get { return m_offset; }
        }

        public int Length
        {
            get { return m_length; }
        }

        /// <summary>
        /// Orders ranges by position and treats any two that overlap as equal. Example: (10,5)
        /// against (15,3) returns -1 because 10+5 &lt;= 15, while (10,5) against (12,10) overlap
        /// and return 0. Ranges that merely touch do not compare equal.
        /// </summary>
        public int CompareTo(ContextualizedRange other)
        {
            if (m_offset >= other.m_offset + other.m_length)
                return 1;

            if (m_offset + m_length <= other.m_offset)
                return -1;

            return 0;
        }

        private readonly int m_offset;
        private readonly int m_length;
    }
    
    [ObjectiveCVisible]
    public sealed class InlineSearchResults
    {
        /// <summary>
        /// Only results and contextualizedRanges are checked for null; the milestone index, ids,
        /// query and link builder may all be null, as Empty passes them.
        /// </summary>
        public InlineSearchResults(ContextualizationKind contextualizationKind, ResourceMilestoneIndex milestoneIndex, [NotNull] ReadOnlyCollection<ResourceHitSearchResult> results, [NotNull] ReadOnlyCollection<ContextualizedRange> contextualizedRanges, string resourceId, string queryText, Func<ResourceTextRange, RichTextUriLink> textRangeUriLinkBuilderFunc)
        {
            if (results == null)
                throw new ArgumentNullException("results");

            if (contextualizedRanges == null)
                throw new ArgumentNullException("contextualizedRanges");

            m_contextualizationKind = contextualizationKind;
            m_milestoneIndex = milestoneIndex;
            m_results = results;
            m_contextualizedRanges = contextualizedRanges;
            m_resourceId = resourceId;
            m_queryText = queryText;
            m_textRangeUriLinkBuilderFunc = textRangeUriLinkBuilderFunc;
        }

        [NotNull]
        public ReadOnlyCollection<ResourceHitSearchResult> Results
        {
            get { return m_results; }
        }

        [NotNull]
        public ReadOnlyCollection<ContextualizedRange> ContextualizedRanges
        {
            get { return m_contextualizedRanges; }
        }

        public ContextualizationKind ContextualizationKind
        {
            get { return m_contextualizationKind; }
        }

        public string ResourceId
        {
            get { return m_resourceId; }
        }

        public string QueryText
        {
            get { return m_queryText; }
        }

        public void GetTitleForOffsetLength(int offset, int length, out string title, out string subTitle, out string resourceLink)
        {
            // All three outputs start empty, so callers get strings even on the early return.
            title = "";
            subTitle = "";
            resourceLink = "";
            if (m_milestoneIndex == null)
                return;

            // Built before the data-type check so that both title layouts carry the link.
            resourceLink = GetResourceLink(offset, length);

            // If the data type is bible, set the title and exit.
            if (m_milestoneIndex.DataType is BibleDataType)
            {
                GetCurrentMilestoneRender(offset, length, out title);
                return;
            }

            // Otherwise get the milestone for the subTitle and an article render for the title.
            GetCurrentMilestoneRender(offset, length, out subTitle);
            GetCurrentArticleRender(offset, length, out title);
        }

        /// <summary>
        /// Serializes the builder's link followed by a closing end element to rich-text XML. When
        /// the builder returns null, the result is an empty string.
        /// </summary>
        private string GetResourceLink(int offset, int length)
        {
            var textRange = m_milestoneIndex.Resource.CreateTextRangeFromIndexedOffset(offset, length);

            var uriLink = m_textRangeUriLinkBuilderFunc( textRange );

            if (uriLink != null)
            {
                return DigitalLibraryRichText.Serializer.WriteRichTextToXml(new List<RichTextElement>{uriLink, RichTextEndElement.Instance});
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Leaves the title empty when the offset maps to no text range or the position has no
        /// display article.
        /// </summary>
        private void GetCurrentArticleRender(int offset, int length, out string title)
        {
            title = "";

            var textRange = m_milestoneIndex.Resource.CreateTextRangeFromIndexedOffset(offset, length);

            if (textRange == null)
            {
                return;
            }

            var displayArticle = textRange.Position.DisplayArticle;
            if (displayArticle != null)
            {
                title = displayArticle.Title;
            }
        }

        /// <summary>
        /// Renders the milestone references covering the range in abbreviated form for the current
        /// culture. The title stays empty when there is no text range or no references.
        /// </summary>
        private void GetCurrentMilestoneRender(int offset, int length, out string title)
        {
            title = "";

            var textRange = m_milestoneIndex.Resource.CreateTextRangeFromIndexedOffset(offset, length);

            if (textRange == null)
            {
                return;
            }

            var milestoneRange = m_milestoneIndex.GetMilestonesInTextRange(textRange);

            if (milestoneRange != null && milestoneRange.References != null)
            {
                title = DataTypeUtility.RenderCurrentCulture(milestoneRange.References, DataTypeRenderStyle.Abbreviated);
            }
        }

        private readonly Func<ResourceTextRange, RichTextUriLink> m_textRangeUriLinkBuilderFunc;
        private readonly ContextualizationKind m_contextualizationKind;
        private readonly ResourceMilestoneIndex m_milestoneIndex;
        private readonly ReadOnlyCollection<ResourceHitSearchResult> m_results;
        private readonly ReadOnlyCollection<ContextualizedRange> m_contextualizedRanges;
        private readonly string m_resourceId;
        private readonly string m_queryText;

        /// <summary>
        /// Shared empty instance with Verse kind, no milestone index and empty collections, so
        /// GetTitleForOffsetLength returns three empty strings for it.
        /// </summary>
        public static readonly InlineSearchResults Empty = new InlineSearchResults(ContextualizationKind.Verse, null, ListUtility.CreateReadOnlyCollection<ResourceHitSearchResult>(), ListUtility.CreateReadOnlyCollection<ContextualizedRange>(), null, null, null);
    }
}
