/*
 * Helps split Copy Bible Verses rich text. One helper drops runs that hold only a zero-width
 * no-break space. A splitter cuts an element stream into segments while keeping start/end nesting
 * balanced in each one: it records open start elements, closes them with end elements when a
 * segment ends, and reopens them at the front of the next segment.
 */
using System.Collections.Generic;
using System.Linq;

using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.RichText
{
    public static partial class CopyBibleVersesRichTextUtility
    {
        /// <summary>
        /// Separates the rich text into a rich text segment for each verse.
        /// </summary>
        public static IEnumerable<ReferenceRichTextTuple> EachVerse(IEnumerable<RichTextElement> seqRichText)
        {
            return EachVerse(seqRichText, true);
        }

        public static IEnumerable<RichTextElement> StripZeroWidthNonBreakingSpaces(IEnumerable<RichTextElement> seqRichText)
        {
            // A run is dropped only if its whole text is U+FEFF; runs that also hold other text,
            // and every non-run element, pass through.
            return seqRichText.Where(e => !(e is RichTextRun) || ((RichTextRun)e).Text != "\uFEFF");
        }
        
        private class RichTextCollectionSplitter
        {
            private readonly bool m_bAllowDepth;
            private bool m_bMustAddDepth;
            private List<RichTextElement> m_listDepth;
            private List<RichTextElement> m_listRichText;

            public RichTextCollectionSplitter(bool bAllowDepth)
            {
                m_bAllowDepth = bAllowDepth;
                m_bMustAddDepth = false;
                m_listDepth = new List<RichTextElement>();
                m_listRichText = new List<RichTextElement>();
            }

            public void Add(RichTextElement elem)
            {
                // Set by EndSegment. The still-open start elements go before the first element of
                // the new segment: after [paraStart, run, End] is cut, adding run2 gives
                // [paraStart, run2].
                if (m_bMustAddDepth)
                {
                    m_bMustAddDepth = false;
                    if (m_bAllowDepth && m_listDepth.Any())
                    {
                        m_listRichText.InsertRange(0, m_listDepth);
                    }
                }
                m_listRichText.Add(elem);
                if (elem.IsEnd)
                {
                    // Pop runs only when starts are recorded, so an end element with no matching
                    // start does not throw here.
                    if (m_listDepth.Any())
                        m_listDepth.Pop();
                }
                else if (elem.IsStart)
                {
                    m_listDepth.Add(elem);
                }
            }

            public bool HasElements()
            {
                return m_listRichText.Any() || m_bAllowDepth && m_bMustAddDepth && m_listDepth.Any();
            }

            public IEnumerable<RichTextElement> EndSegment()
            {
                if (HasElements() && m_bAllowDepth)
                {
                    // Add any un-clearedOut end tags on the current mostly complete RT string.
                    foreach (RichTextElement elem in m_listDepth)
                    {
                        // One end element per still-open start closes the segment; m_listDepth is
                        // kept so the next Add can reopen those starts.
                        m_listRichText.Add(new RichTextEndElement());
                    }
                }
                var enumerable = m_listRichText.AsReadOnly();
                m_listRichText = new List<RichTextElement>();
                m_bMustAddDepth = true;
                return enumerable;
            }
        }
    }
}
