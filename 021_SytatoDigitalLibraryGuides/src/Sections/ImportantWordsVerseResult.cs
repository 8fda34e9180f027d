/*
 * Builds a one-paragraph rich-text preview of a verse in one Bible resource, with each search hit
 * shown as a highlighted link to the verse. The constructor resolves the verse's text range
 * through the key link manager. It then walks the preview segments by offset, adding a plain run
 * for each gap and a coloured link around each hit, followed by any trailing text. Every piece of
 * text is filtered to the "bible" field, converted to plain text and stripped of line breaks. When
 * the key link does not resolve into the same resource, RichText stays null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Searching;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Std = System;
using Utility = Sytato.Utility;
using System.Windows.Media;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// Represents a verse search result.
    /// </summary>
    [global::Sytato.Utility.ObjectiveCVisible]
    public sealed class ImportantWordsVerseResult
    {
        /// <summary>
        /// Matches any run of CR or LF characters so each extracted piece flows inline in the
        /// single paragraph.
        /// </summary>
        private static readonly Regex s_reNewline = new Regex(@"[\n\r]+", RegexOptions.ExplicitCapture);
        private static readonly RichTextIncludeFieldsFilter s_filterBible = new RichTextIncludeFieldsFilter() { Fields = { "bible" } };

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportantWordsVerseResult"/> class.
        /// </summary>
        /// <param name="reference">The verse reference.</param>
        /// <param name="resource">The Bible resource object.</param>
        /// <param name="seqResults">The verse preview search results.</param>
        /// <param name="keyLinkManager">The key link manager.</param>
        /// <param name="language">The language.</param>
        public ImportantWordsVerseResult(DataTypeReference reference, Resource resource, IEnumerable<PreviewSegment> seqResults, KeyLinkManager keyLinkManager, LanguageName language)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            if (seqResults == null)
            {
                throw new ArgumentNullException("seqResults");
            }

            // The hit colours are looked up by these application resource keys each time a result
            // is built.
            Color32 searchHitFG = ColorUtility.ToColor32(ApplicationResourceUtility.FindResource<Color>("SearchResultHitForegroundColor"));
            Color32 searchHitBG = ColorUtility.ToColor32(ApplicationResourceUtility.FindResource<Color>("SearchResultHitBackgroundColor"));

            m_reference = reference;
            m_language = language;

            // The query is limited to this resource's id, so the destination should fall in the
            // same resource; the check below confirms it.
            var ml = keyLinkManager.GetPrimaryKeyLinkDestination(AsyncWorkItem.Current, new KeyLinkQuery(reference) { OverrideReference = reference, OverrideResourceIds = new ReadOnlyCollection<string>(new string[] { resource.ResourceId }) });

            // When no destination is found or it lies in another resource, m_collRichText is left
            // null.
            if (ml != null && ml.Resource.ResourceId == resource.ResourceId)
            {
                ResourceTextRange rngStart = ml.First.TextRange;
                ResourceTextRange rngEnd = ml.Last.TextRange;
                // The union spans from the first to the last destination range, and its indexed
                // offset and length bound all the text emitted.
                ResourceTextRange rng = rngStart.Union(rngEnd);

                // Cursor marking the end of text already emitted, starting at the verse start.
                Int32 nPrevious = rng.IndexedOffset;

                // The paragraph is the first element, and the last RichTextEndElement added below
                // closes it.
                var rtpPrimary = new RichTextParagraph() { Margin = new RichTextFrameThickness(0), Padding = new RichTextFrameThickness(0) };

                var listRichText = new List<RichTextElement>() { rtpPrimary };
                // Segments are sorted by offset so each gap can be measured from the end of the
                // previous hit.
                foreach (PreviewSegment r in seqResults.OrderBy(r => r.Offset))
                {
                    // Example: nPrevious 100 and a segment at offset 112 with length 5 give a
                    // 12-character gap at 100 and a match from 112 to 117; the cursor then moves
                    // to 117.
                    ResourceTextRange rngBefore = resource.CreateTextRangeFromIndexedOffset(nPrevious, r.Offset - nPrevious);
                    ResourceTextRange rngMatch = resource.CreateTextRangeFromIndexedOffset(r.Offset, r.Length);

                    listRichText.Add(new RichTextRun { Text = GetText(rngBefore) });
                    // The link opens before the match run and the following end element closes it,
                    // so only the hit text is coloured and links to the whole reference.
                    listRichText.Add(new RichTextResourceLink
                    {
                        ResourceId = resource.ResourceId,
                        Reference = m_reference,
                        IsLink = true,
                        BackgroundColor = searchHitBG,
                        FontColor = searchHitFG,
                    });
                    listRichText.Add(new RichTextRun { Text = GetText(rngMatch) });
                    listRichText.Add(new RichTextEndElement());

                    nPrevious = r.Offset + r.Length;
                }

                // Trailing text is added only when the last hit ends before the verse does.
                if (rng.IndexedOffset + rng.IndexedLength > nPrevious)
                {
                    ResourceTextRange rngAfter = resource.CreateTextRangeFromIndexedOffset(nPrevious, rng.IndexedOffset + rng.IndexedLength - nPrevious);
                    listRichText.Add(new RichTextRun { Text = GetText(rngAfter) });
                }
                listRichText.Add(new RichTextEndElement());

                m_collRichText = listRichText.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the entire verse reference that is represented by this object.
        /// </summary>
        public DataTypeReference Reference
        {
            get
            {
                return m_reference;
            }
        }

        /// <summary>
        /// Null when the constructor could not resolve the verse into the given resource.
        /// </summary>
        public IEnumerable<RichTextElement> RichText
        {
            get
            {
                return m_collRichText;
            }
        }

        public LanguageName Language
        {
            get
            {
                return m_language;
            }
        }

        #region Private

        /// <summary>
        /// Fetches the range's rich text, keeps only "bible" field content, converts it to plain
        /// text and removes line breaks.
        /// </summary>
        private static string GetText(ResourceTextRange tr)
        {
            return s_reNewline.Replace(RichTextToPlainText.Convert(s_filterBible.Execute(tr.GetRichTextContent(WorkState.ToDo))), string.Empty);
        }

        private readonly LanguageName m_language;
        private readonly DataTypeReference m_reference;
        private readonly ReadOnlyCollection<RichTextElement> m_collRichText;

        #endregion
    }
}
