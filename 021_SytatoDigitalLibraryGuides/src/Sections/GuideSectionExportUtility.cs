/*
 * Static helpers that turn section data into flat lists of rich-text elements for export: a notes
 * block, a section heading, a linked article line and a bold title followed by a comma-separated
 * list. Each helper fills a fresh list and returns it wrapped read-only. Nesting is expressed by
 * opening an element with RichTextUtility.AddScopedElement in a using block and adding the inner
 * elements inside that block. GrayColor supplies the heading background.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Sytato.Utility;
using Sytato.RichText;
using Sytato.DigitalLibrary.Controls;

using Sytato.DigitalLibrary.Resources;


namespace Sytato.DigitalLibrary.Guides.Sections
{
    static class GuideSectionExportUtility
    {
        public static ReadOnlyCollection<RichTextElement> CreateNotesSection(IEnumerable<RichTextElement> notes)
        {
            // When notes is null the result is empty. Non-null but empty notes still produce the
            // bold notes label paragraph, with 8 units of top margin and a closing
            // RichTextEndElement, and nothing after it.
            var list = new List<RichTextElement>();

            if (notes != null)
            {
                list.AddRange(EnumerableUtility.Enumerate<RichTextElement>(
                    new RichTextParagraph {Margin = new RichTextFrameThickness(0, 8, 0, 0),},
                    new RichTextRun {FontBold = true, Text = OurResources.PanelsExportUtilityNotesText},
                    new RichTextEndElement()));

                // The caller's note elements are appended after the label's end element, in their
                // given order.
                list.AddRange(notes);
            }

            return list.AsReadOnly();
        }

        public static ReadOnlyCollection<RichTextElement> CreateSectionHeading(string strTitle, string strSubtitle)
        {
            List<RichTextElement> list = new List<RichTextElement>();
            // A null title gives an empty list even when a subtitle is supplied. Otherwise the
            // heading is level 2, small capitals, on GrayColor, with 4 units of top margin and 4
            // units of top and bottom padding.
            if (strTitle != null)
            {
                RichTextFrameThickness xMargin = new RichTextFrameThickness(0, 4, 0, 0);
                RichTextFrameThickness xPadding = new RichTextFrameThickness(0, 4, 0, 4);

                using (RichTextUtility.AddScopedElement(list, new RichTextHeading { Level = 2, FontCapitals = RichTextFontCapitals.SmallCapitals, BackgroundColor = GrayColor, Margin = xMargin, Padding = xPadding }))
                {
                    list.Add(new RichTextRun { FontBold = true, Text = strTitle });
                    // The subtitle joins the title in the same heading as "Title | Subtitle", e.g.
                    // "Greek Words | lorvinix".
                    if (!string.IsNullOrEmpty(strSubtitle))
                        list.Add(new RichTextRun { FontBold = true, Text = " | " + strSubtitle });
                }
            }
            return list.AsReadOnly();
        }

        
        /// <summary>
        /// Creates an Article Link Element
        /// </summary>
        public static ReadOnlyCollection<RichTextElement> CreateArticleResourceLinkRichText(ResourceLink resourceLink)
        {
            List<RichTextElement> list = new List<RichTextElement>();
            // A null link gives an empty list.
            if (resourceLink != null)
            {
                // One paragraph with 2 units of margin above and below holds the bold description,
                // a tab, then the resource title.
                using (RichTextUtility.AddScopedElement(list, new RichTextParagraph { Margin = new RichTextFrameThickness(0, 2, 0, 2) }))
                {
                    // This link carries the article position as a saved string, so it targets a
                    // place inside the resource.
                    using (RichTextUtility.AddScopedElement(list, new Sytato.DigitalLibrary.RichText.RichTextResourceLink { ResourceId = resourceLink.ResourceId, Position = resourceLink.ArticlePosition.SaveToString() }))
                    {
                        list.Add(new RichTextRun { Text = resourceLink.Description, FontBold = true });
                    }
                    list.Add(new RichTextTab());
                    // This second link names only the resource, with no position.
                    using (RichTextUtility.AddScopedElement(list, new Sytato.DigitalLibrary.RichText.RichTextResourceLink { ResourceId = resourceLink.ResourceId }))
                    {
                        list.Add(new RichTextRun { Text = resourceLink.ResourceTitle });
                    }
                }
            }
            return list.AsReadOnly();
        }

        public static ReadOnlyCollection<RichTextElement> CreateGenericSection(string sectionTitle, IEnumerable<string> contents)
        {
            List<RichTextElement> list = new List<RichTextElement>();
            // For example, title "Roots" and contents {"a", "b"} give a paragraph reading "Roots
            // a, b", with the title run bold and the list plain.
            using (RichTextUtility.AddScopedElement(list, new RichTextParagraph { Margin = new RichTextFrameThickness(0, 8, 0, 0) }))
            {
                list.Add(new RichTextRun { Text = sectionTitle + " ", FontBold = true });
                list.Add(new RichTextRun { Text = StringUtility.Join(contents, ", ") });
            }

            return list.AsReadOnly();
        }


        /// <summary>
        /// A new Color32 is built on each read. Both greys have equal red, green and blue, and the
        /// light one uses the higher value (215 against 170).
        /// </summary>
        public static Color32 GrayColor
        {
            get { return Color32.FromRgb(170, 170, 170); }
        }

        public static Color32 LightGrayColor
        {
            get { return Color32.FromRgb(215, 215, 215); }
        }
    }
}
