/*
 * Colors content inside "words-of-christ" fields opaque red. The filter tracks nesting depth from
 * the field's start to its matching end and changes the font color of every content element
 * yielded while the depth is above zero.
 */
using System.Collections.Generic;

using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
    public sealed class RichTextRedLetterFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            int nDepth = 0;

            foreach (var elem in seqRichText)
            {
                var field = elem as RichTextField;

                // At depth zero only a matching field raises the depth. Once inside, every start
                // raises it, including a nested matching field, and every end lowers it, so the
                // field's own end brings it back to zero.
                if (nDepth > 0 && elem.IsStart || (field != null && field.Fields.Contains(c_strWordsOfChristField) && nDepth == 0))
                    nDepth += 1;
                else if (nDepth > 0 && elem.IsEnd)
                    nDepth -= 1;

                var content = elem as RichTextContent;
                // The depth is updated before this check, so the opening field, if it is content,
                // is colored too.
                if (nDepth > 0 && content != null)
                {
                    content.FontColor = s_colorWordsOfChrist;
                    yield return content;
                }
                else
                    yield return elem;
            }
        }

        readonly private static Color32 s_colorWordsOfChrist = Color32.FromArgb(255, 255, 0, 0);

        private const string c_strWordsOfChristField = "words-of-christ";
    }
}
