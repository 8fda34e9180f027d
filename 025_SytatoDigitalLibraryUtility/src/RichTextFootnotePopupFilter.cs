using System.Collections.Generic;
using System.Linq;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// Drops popup links whose content is entirely italic, along with that content, unless the
    /// popup holds a tagged element with a different tag.
    /// </summary>
    public class RichTextFootnotePopupFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            using (IEnumerator<RichTextElement> enumerator = seqRichText.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    RichTextElement element = enumerator.Current;

                    // If not a link, yield, keep going.
                    RichTextResourcePopupLink link = element as RichTextResourcePopupLink;
                    if (link == null)
                    {
                        yield return element;
                        continue;
                    }

                    // It is a link, so collect the popup content
                    // that follows it
                    List<RichTextElement> popup = new List<RichTextElement> { link };

                    // Nesting depth inside the popup: the first end element seen at depth zero
                    // closes the link, and the end elements of nested starts are kept inside.
                    int cStart = 0;
                    // If the sequence runs out before the closing end element, whatever was
                    // gathered is still judged and may be output.
                    while (enumerator.MoveNext())
                    {
                        RichTextElement current = enumerator.Current;
                        popup.Add(current);

                        // If we're outside, we're done.
                        if (current.IsEnd)
                        {
                            if (cStart == 0)
                                break;
                            cStart--;
                        }
                        else if (current.IsStart)
                            cStart++;
                    }

                    // Check whether all text runs in the popup are italic, and whether
                    // any tagged element carries a tag other than the link's
                    bool fItalics = RichTextUtility.EnumerateWithAncestry(popup).Where(ancestry => ancestry.First() is RichTextRun).
                                                                Select(ancestry => ancestry.OfType<RichTextContent>().Select(elem => elem.FontVariant).FirstOrDefault(fv => fv.HasValue)).
                                                                All(fv => fv == RichTextFontVariant.Italic || fv == RichTextFontVariant.BoldItalic);

                    // Compares against the link's own tag; tagged elements with a null tag do not
                    // count.
                    bool fContainsEuro = popup.OfType<RichTextTaggedElement>().Any(p => p.Tag != null && p.Tag != link.Tag);

                    // An all-italic popup without other tags is dropped; otherwise output what we have
                    if (!fItalics || fContainsEuro)
                    {
                        foreach (RichTextElement item in popup)
                            yield return item;
                    }
                }
            }
        }
    }
}
