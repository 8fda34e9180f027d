/*
 * Builds a short rich-text preview of the resource content matched by a milestone query.
 * CreateResourcePreview collects elements milestone by milestone through
 * GetRichTextPreviewForResourceReference, then runs them through a filter chain from
 * CreateRichTextPreviewFilter. Elements the code adds itself (reference labels, separating spaces,
 * the ellipsis) are wrapped in a field named by c_contentAnnotationField. This lets the strict
 * filter, which keeps only listed fields, retain them. If the strict pass leaves no content, the
 * same elements are filtered again without the field requirement. The work state is checked
 * throughout, and a canceled request yields null from the public method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Utility
{
    using Sytato.DigitalLibrary.Resources;
    using Sytato.Utility;
    using Sytato.Utility.Threading;
    using Sytato.RichText;
    using Sytato.RichText.Filters;
    using Sytato.DigitalLibrary.RichText;
    using Sytato.DataTypes;
    using Sytato.DataTypes.Bible;
    using Sytato.DigitalLibrary;

    public static class ResourceMilestoneQueryResultUtility
    {
        /// <summary>
        /// Rendering is inline-only, without milestones, data or alternate text. Paragraph ends and
        /// line breaks become a single space inside the annotation field, so several paragraphs
        /// read as one line and the spaces survive the strict filter. The constant it uses is
        /// compile-time, so declaring it below this initializer is fine.
        /// </summary>
        private static readonly ResourceRichTextSettings s_previewRichTextSettings = new ResourceRichTextSettings()
        {
            ExcludeAlternateText = true,
            ExcludeData = true,
            ExcludeMilestones = true,
            InterlinearSetting = ResourceRichTextInterlinearSetting.InterlinearTop,
            InlinesOnly = true,
            ParagraphEnd = ListUtility.CreateReadOnlyCollection<RichTextElement>(
                new RichTextField() { Fields = ListUtility.CreateReadOnlyCollection<string>(c_contentAnnotationField) }, 
                new RichTextRun() { Text = " " }, 
                new RichTextEndElement()),
            LineBreak = ListUtility.CreateReadOnlyCollection<RichTextElement>(
                new RichTextField() { Fields = ListUtility.CreateReadOnlyCollection<string>(c_contentAnnotationField) }, 
                new RichTextRun() { Text = " " }, 
                new RichTextEndElement()),
        };

        private const string c_contentAnnotationField = "ResourceMilestoneQueryResultContentAnnotation";
        /// <summary>
        /// The budget counts only the text of RichTextRun elements in the rendered content,
        /// including the separating spaces.
        /// </summary>
        private const int c_characterLimit = 15000;

        /// <summary>
        /// Returns null when the result is null, when its range has no text range, or when the work
        /// state is canceled after the elements are gathered.
        /// </summary>
        public static ReadOnlyCollection<RichTextElement> CreateResourcePreview(this ResourceMilestoneQueryResult result, DataTypeLists dataTypeLists, IWorkState workState)
        {
            if (result == null)
            {
                return null;
            }

            ResourceTextRange textRange = result.Range.TextRange;

            if (textRange == null)
            {
                return null;
            }

            // The strict filter keeps only annotated, Bible and content fields.
            RichTextFilter searchRichTextFilter = CreateRichTextPreviewFilter(true);
            ReadOnlyCollection<RichTextElement> seqRichText = GetRichTextPreviewForResourceReference(result.Reference, result, dataTypeLists, workState);

            if (workState.Canceled)
            {
                return null;
            }

            // The filter output is materialized once, so it can be tested for content and
            // returned.
            ReadOnlyCollection<RichTextElement> returnRichText = searchRichTextFilter.Execute(seqRichText).ToList().AsReadOnly();

            // Fallback: when the strict pass removes everything, the unfiltered element list is
            // run through the chain again without the include-fields filter.
            if (!returnRichText.HasContent())
            {
                searchRichTextFilter = CreateRichTextPreviewFilter(false);
                returnRichText = searchRichTextFilter.Execute(seqRichText).ToList().AsReadOnly();
            }

            return returnRichText;
        }

        /// <summary>
        /// refBase is used only for its data type when the Bible render context is looked up.
        /// Cancellation returns an empty collection rather than the elements gathered so far.
        /// </summary>
        private static ReadOnlyCollection<RichTextElement> GetRichTextPreviewForResourceReference(DataTypeReference refBase, ResourceMilestoneQueryResult result, DataTypeLists dataTypeLists, IWorkState workState)
        {
            var seqElements = ListUtility.CreateReadOnlyCollection<RichTextElement>();

            BibleRenderContext bibleRenderContext = null;
            bool bRendereringVerseMapTitle = false;
            // A reference label is placed before each milestone only when the range holds more
            // than one milestone.
            bool bShowVerseNumbers = ShowVerseNumbers(result);
            BibleReference refBible = result.Reference as BibleReference;

            if (refBible != null)
            {
                // The cast yields null for a context of any other type, and in that case no verse
                // map title is forced.
                bibleRenderContext = dataTypeLists.GetReferenceRenderContext(refBible, refBase.DataType.Enumerate()) as BibleRenderContext;

                // When a verse map title will be rendered, it is forced on, and the first
                // milestone gets a label even in a single-milestone range.
                if (bibleRenderContext != null && refBible.WillRenderVerseMapTitle(bibleRenderContext))
                {
                    bRendereringVerseMapTitle = true;
                    bibleRenderContext.ForceRenderVerseMapTitle = true;
                }
            }

            var lstElements = new List<RichTextElement>();
            DataTypeReference refBasePrev = null;
            // The remaining budget shrinks as each milestone's content is added; once it reaches
            // zero, the loop ends with an ellipsis.
            int nCharactersRemaining = c_characterLimit;
            bool bIsFirstMilestone = true;

            foreach (ResourceMilestone m in result.Range.UntilCanceled(workState))
            {
                var refCurrent = m.References.FirstOrDefault();

                if (workState.Canceled)
                {
                    return seqElements;
                }

                // References without a verse, such as Bible points lacking one, get no label;
                // other references always qualify.
                if (refCurrent != null && IsNonBibleOrBibleVerse(refCurrent))
                {
                    if (bShowVerseNumbers || (bRendereringVerseMapTitle && bIsFirstMilestone))
                    {
                        // A label is the annotation field holding a resource link with the
                        // rendered reference text, followed by a space run.
                        lstElements.Add(new RichTextField() { Fields = ListUtility.CreateReadOnlyCollection<string>(c_contentAnnotationField) });
                        lstElements.Add(new RichTextResourceLink() { ResourceId = m.Resource.ResourceId, Reference = refCurrent });

                        // The render context is the previous milestone's reference when there is
                        // one. For the first milestone it is the Bible render context when the
                        // verse map title is forced, and otherwise the reference itself.
                        object refShow = (refBasePrev != null ? refBasePrev : (bRendereringVerseMapTitle ? (object)bibleRenderContext : refCurrent));

                        lstElements.Add(new RichTextRun() { Text = DataTypeUtility.RenderCurrentCulture(refCurrent, DataTypeRenderStyle.Long, refShow) });
                        lstElements.Add(new RichTextEndElement());
                        lstElements.Add(new RichTextRun() { Text = " " });
                        lstElements.Add(new RichTextEndElement());
                    }
                }

                var textRange = m.TextRange;

                if (textRange != null)
                {
                    bool isTruncated;
                    // The milestone's text is cut at a word boundary near the remaining budget,
                    // and isTruncated reports whether anything was removed.
                    textRange = textRange.RemoveAfterWordBoundary(ResourceTextUnit.Character, nCharactersRemaining, out isTruncated);

                    if (workState.Canceled)
                    {
                        return seqElements;
                    }

                    var seqContent = textRange.GetRichTextContent(s_previewRichTextSettings, workState);

                    if (workState.Canceled)
                    {
                        return seqElements;
                    }

                    lstElements.AddRange(seqContent);
                    // The budget is clamped at zero. Example: with 15000 left, a milestone
                    // rendering 14990 run characters leaves 10, so the next milestone is cut to
                    // about 10 characters.
                    nCharactersRemaining = Math.Max(0, nCharactersRemaining - GetCharacterCount(seqContent));

                    if (isTruncated || nCharactersRemaining == 0)
                    {
                        // if we removed characters, always add an ellipses as an inline final token (no paragraph).
                        lstElements.Add(new RichTextField() { Fields = ListUtility.CreateReadOnlyCollection<string>(c_contentAnnotationField) });
                        // The ellipsis sits in the annotation field so the strict filter keeps it.
                        lstElements.Add(new RichTextRun() { Text = "…" });
                        lstElements.Add(new RichTextEndElement());

                        // stop processing remaining milestones.
                        break;
                    }
                }

                // This is set even when the milestone had no reference, so the next label then
                // falls back to the verse-map context or its own reference.
                refBasePrev = refCurrent;
                bIsFirstMilestone = false;
            }

            return lstElements.AsReadOnly();
        }

        /// <summary>
        /// The filters run in the order they are added: formatting, footnote callers, optional
        /// field inclusion, interlinear top line, element removal, run merging, then whitespace
        /// cleanup.
        /// </summary>
        private static RichTextFilter CreateRichTextPreviewFilter(bool bRequireContentField)
        {
            var filterBlockOuter = new RichTextFilterChain();

            // preserve formatting and structure
            filterBlockOuter.Filters.Add(new RichTextFormattingFilter
                                             {
                                                 AllowTextAlignment = true,
                                                 AllowFontItalic = true,
                                                 AllowFontBold = true,
                                                 AllowFontVariant = true,
                                                 AllowFontCapitals = true,
                                                 AllowFontFamily = true,
                                                 AllowFlowDirection = true,
                                                 AllowUnderline = true,
                                                 AllowStrikethrough = true,
                                             });

            // remove footnote callers
            filterBlockOuter.Filters.Add(new RichTextFootnotePopupFilter(RichTextFootnotePopupFilterSettings.FindNote));

            // Only in the strict pass are elements outside the annotation, "bible" and "content"
            // fields dropped.
            if (bRequireContentField)
            {
                // remove elements that are not part of usual resource content
                var incFilter = new RichTextIncludeFieldsFilter();
                incFilter.Fields.Add(c_contentAnnotationField);

                // EXCEPTION: bible references should always be included
                incFilter.Fields.Add("bible");

                // EXCEPTION: content sections should always be included
                incFilter.Fields.Add("content");

                filterBlockOuter.Filters.Add(incFilter);
            }


            // remove everything but paragraphs and inline elements.
            filterBlockOuter.Filters.Add(new RichTextInterlinearTopLineFilter());

            // The callback returns true for anything that is not a paragraph, run, tab or resource
            // link, so only those four kinds remain.
            filterBlockOuter.Filters.Add(new RichTextRemoveElementsFilter
                                             {
                                                 RemoveElementCallback = elem =>
                                                                         !(elem is RichTextParagraph) && 
                                                                         !(elem is RichTextRun) && 
                                                                         !(elem is RichTextTab) &&
                                                                         !(elem is RichTextResourceLink),
                                             });

            // merge adjacent runs
            filterBlockOuter.Filters.Add(new RichTextMergeRunsFilter());

            // remove whitespace
            filterBlockOuter.Filters.Add(new RichTextWhitespaceFilter() { CollapseMultipleSpaces = true, RemoveBlankLines = true, TrimLeadingSpaces = true });

            return filterBlockOuter;
        }

        /// <summary>
        /// Enumerates at most two milestones. Trace: each successful MoveNext adds one, and the
        /// loop stops once nCount reaches 2, so 0 or 1 milestones give false and 2 or more give
        /// true.
        /// </summary>
        private static bool ShowVerseNumbers(ResourceMilestoneQueryResult result)
        {
            var nCount = 0;

            using (var it = result.Range.GetEnumerator())
            {
                for (; nCount <= 1 && it.MoveNext(); nCount++)
                {
                }
            }

            return nCount > 1;
        }

        private static bool IsNonBibleOrBibleVerse(DataTypeReference dtr)
        {
            var bibleReferencePoint = dtr as BibleReferencePoint;
            // Non-Bible references pass; a Bible reference point passes only when it has a verse.
            return bibleReferencePoint == null || bibleReferencePoint.HasVerse;
        }

        private static int GetCharacterCount(IEnumerable<RichTextElement> seqRichText)
        {
            // Only run elements at the top of the sequence are counted; a run with null text
            // counts as zero.
            return seqRichText.OfType<RichTextRun>().Sum(x => x.Text == null ? 0 : x.Text.Length);
        }
    }
}
