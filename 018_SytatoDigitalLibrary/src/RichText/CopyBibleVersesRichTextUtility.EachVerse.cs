using System.Collections.Generic;
using System.Linq;

using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.RichText
{
    public static partial class CopyBibleVersesRichTextUtility
    {
        /// <summary>
        /// Separates the rich text into a rich text segment for each verse. A verse starts at a reference milestone
        /// whose reference differs from the current one; the milestone opens the verse's segment. The markup before
        /// the first verse comes first, with a null reference.
        /// </summary>
        /// <param name="seqRichText">The rich text; null gives no segments.</param>
        /// <param name="bCreateValidRichText">True to close the start elements still open at the end of a segment
        /// and to reopen them at the start of the next.</param>
        public static IEnumerable<ReferenceRichTextTuple> EachVerse(IEnumerable<RichTextElement> seqRichText, bool bCreateValidRichText)
        {
            if (seqRichText == null)
                yield break;

            var splitter = new RichTextCollectionSplitter(bCreateValidRichText);
            DataTypeReference refCurrent = null;
            foreach (RichTextElement elem in seqRichText)
            {
                DataTypeReference refNew = (elem as RichTextReferenceMilestoneStart)?.References?.FirstOrDefault();
                if (refNew != null && (refCurrent == null || !refCurrent.Equals(refNew)))
                {
                    yield return new ReferenceRichTextTuple { RichText = splitter.EndSegment(), Reference = refCurrent };
                    refCurrent = refNew;
                }
                splitter.Add(elem);
            }

            if (splitter.HasElements())
                yield return new ReferenceRichTextTuple { RichText = splitter.EndSegment(), Reference = refCurrent };
        }
    }
}
