/*
 * Removes footnote popup links whose content is only a small or superscript indicator. When a
 * popup link arrives and the settings ask for removal, the filter buffers the link with everything
 * up to its matching end element. It drops that buffered group or emits it unchanged. All other
 * elements pass through as they arrive.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.RichText
{
    public class RichTextFootnotePopupFilter : RichTextFilter
    {
        #region Fields

        private readonly RichTextFootnotePopupFilterSettings m_settings;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// With any setting other than RemoveChildFootnoteIndicators, every element, links
        /// included, is passed through untouched.
        /// </summary>
        public RichTextFootnotePopupFilter(
            RichTextFootnotePopupFilterSettings settings = RichTextFootnotePopupFilterSettings.RemoveChildFootnoteIndicators)
        {
            m_settings = settings;
        }

        #endregion // Constructor

        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            using (IEnumerator<RichTextElement> enumerator = seqRichText.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    RichTextElement element = enumerator.Current;
                    var link = element as RichTextResourcePopupLink;
                    if ((null != link) && (m_settings == RichTextFootnotePopupFilterSettings.RemoveChildFootnoteIndicators))
                    {
                        bool isIndicatorOnly = false;
                        bool containsMisc = false;

                        var footnoteContent = new List<RichTextElement>();
                        footnoteContent.Add(link);

                        // Depth counts starts nested after the link, so the first end seen at
                        // depth zero is taken as the link's own close; if the sequence runs out
                        // first, the partial group is still judged below.
                        int footnoteDepth = 0;
                        while (enumerator.MoveNext())
                        {
                            RichTextElement richTextElement = enumerator.Current;
                            footnoteContent.Add(richTextElement);

                            if (richTextElement.IsEnd)
                            {
                                if (footnoteDepth == 0)
                                {
                                    break;
                                }

                                footnoteDepth--;
                            }
                            else if (richTextElement.IsStart)
                            {
                                footnoteDepth++;
                            }
                        }

                        // For each run, takes the first font variant that has a value among the
                        // RichTextContent entries in its ancestry. Every run must come out Small
                        // or Superscript. A group with no runs passes All trivially, so it counts
                        // as indicator-only.
                        isIndicatorOnly = footnoteContent
                            .EnumerateWithAncestry()
                            .Where(ancestry => ancestry.First() is RichTextRun)
                            .Select(ancestry => ancestry.OfType<RichTextContent>().Select(elem => elem.FontVariant).FirstOrDefault(fv => fv.HasValue))
                            .All(fv => fv == RichTextFontVariant.Small || fv == RichTextFontVariant.Superscript);

                        // Any tagged element with a non-null tag other than the link's own marks
                        // content beyond a plain indicator.
                        containsMisc = footnoteContent
                            .OfType<RichTextTaggedElement>()
                            .Any(p => p.Tag != null && p.Tag != link.Tag);

                        // Skipping here discards the whole buffered group, link included.
                        // Otherwise the loop below re-emits it in its original order.
                        if (isIndicatorOnly && !containsMisc)
                            continue;

                        foreach (var richTextElement in footnoteContent)
                        {
                            yield return richTextElement;
                        }
                        continue;
                    }

                    yield return element;
                }
            }
        }
    }
}
