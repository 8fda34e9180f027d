/*
 * Joins adjacent runs of equivalent rich text data, such as two italic runs separated only by an
 * end and a new start, into one run. ExecuteCore counts nesting depth as it walks the elements and
 * keeps a stack of open data runs. When an end element closes the top run, it is held back rather
 * than emitted. If the next data start at that depth passes CanMerge, the held end and the new
 * start are both dropped; otherwise the held end is emitted first.
 */
using System;
using System.Collections.Generic;
using Sytato.DataTypes.RichText;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.RichText
{
    /// <summary>
    /// Merges rich text data into singular elements. An example would be to change this:
    /// <t type="FontStyle" attributes="style=italic" islinkbydefault="1" isend="1" /><t type="
    /// FontStyle" attributes="style=italic" islinkbydefault="1" isstart="1" /><t type="String"
    /// >i</t>   <t type="FontStyle" attributes="style=italic" islinkbydefault="1" isend="1" /><t
    /// type="FontStyle" attributes="style=italic" islinkbydefault="1" isstart="1" /><t type
    /// ="String">n</t>
    /// to
    /// <t type="FontStyle" attributes="style=italic" islinkbydefault="1" isend="1" /><t type="
    /// String">i</t>   <t type="String">n</t>
    /// </summary>
    public class RichTextMergeRichTextDataFilter : RichTextFilter
    {

        public RichTextMergeRichTextDataFilter()
        {
        }

        /// <summary>
        /// Pairs an open data run with the depth at which it started.
        /// </summary>
        private class RichTextDataInfo
        {
            public RichTextDataInfo(int depth, RichTextData data)
            {
                m_depth = depth;
                m_data = data;
            }

            public int Depth
            {
                get
                {
                    return m_depth;
                }
            }

            public RichTextData Data
            {
                get
                {
                    return m_data;
                }
            }

            /// <summary>
            /// Set when the run's end has been seen but held back. Cleared again when a mergeable
            /// start follows, so that the run continues.
            /// </summary>
            public bool MarkedForClose
            {
                get;
                set;
            }

            private readonly int m_depth;
            private readonly RichTextData m_data;
        }

        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            // Each start element raises this before any checks. Each end element lowers it once it
            // has been handled.
            int nDepth = 0;
            var stackDepth = new Stack<RichTextDataInfo>();
            foreach (RichTextElement richTextElement in seqRichText)
            {
                if (richTextElement.IsStart)
                {
                    ++nDepth;
                }

                var rtdi = stackDepth.PeekOrDefault();
                if (richTextElement.IsEnd && rtdi != null)
                {
                    // The top run is recorded deeper than the current depth, which means ends
                    // arrived out of order. That run is closed at once, and the check continues
                    // against the run beneath it.
                    if (rtdi.Depth > nDepth)
                    {
                        // This happens when someone calls writer.EndRun() out of order.
                        // Let's allow this situation.
                        stackDepth.Pop();
                        yield return new RichTextEndElement();
                        rtdi = stackDepth.PeekOrDefault();
                    }

                    // The end belongs to the top run. The run is marked and the end is swallowed,
                    // so that a following equal start can be merged away.
                    if (rtdi != null && rtdi.Depth == nDepth)
                    {
                        rtdi.MarkedForClose = true;

                        --nDepth;
                        continue;
                    }
                }

                var rtd = richTextElement as RichTextData;
                if (rtd != null)
                {
                    // Data elements are expected only as starts; their ends arrive as separate end
                    // elements.
                    Verify.IsTrue(rtd.IsStart);

                    if (rtdi != null && rtdi.Depth == nDepth)
                    {
                        var rtdPrev = rtdi.Data;

                        // For example, with an italic end followed by an italic start with equal
                        // flags, both are dropped and the following text joins the earlier run.
                        if (CanMerge(rtdPrev, rtd))
                        {
                            rtdi.MarkedForClose = false;

                            //don't yield the start element
                            continue;
                        }
                        else
                        {
                            // A differing run at the same depth replaces the top entry. Its held
                            // end is emitted before the new start.
                            stackDepth.Pop();
                            stackDepth.Push(new RichTextDataInfo(nDepth, rtd));
                            yield return new RichTextEndElement();
                        }
                    }
                    else
                    {
                        stackDepth.Push(new RichTextDataInfo(nDepth, rtd));
                    }
                }

                // Any element that follows a held end without merging causes the deferred end to
                // be written before the element itself.
                rtdi = stackDepth.PeekOrDefault();
                if ((rtdi != null) && rtdi.MarkedForClose)
                {
                    stackDepth.Pop();
                    yield return new RichTextEndElement();
                }

                yield return richTextElement;

                if (richTextElement.IsEnd)
                {
                    --nDepth;
                }
            }

            // At most one run is expected to remain open here. Its end was held back and still has
            // to be written.
            if (stackDepth.Count > 0)
            {
                Verify.IsTrue(stackDepth.Count == 1);
                yield return new RichTextEndElement();
            }
        }

        /// <summary>
        /// Decides whether two data starts describe the same formatting or link. The runtime types
        /// and both link flags must match before any type-specific comparison.
        /// </summary>
        private static bool CanMerge(RichTextData left, RichTextData right)
        {
            if ((left.GetType() != right.GetType())
                || (left.IsLink != right.IsLink)
                || (left.IsLinkByDefault != right.IsLinkByDefault))
            {
                return false;
            }

            {
                var leftTyped = left as RichTextReference;
                if (leftTyped != null)
                {
                    var rightTyped = (RichTextReference)right;
                    // The reference fields match when they are the same instance, including both
                    // null, or when their ";"-joined text is equal.
                    return (leftTyped.Reference == rightTyped.Reference)
                        && (((object)leftTyped.ReferenceFields == (object)rightTyped.ReferenceFields)
                        || ((leftTyped.ReferenceFields != null)
                        && (rightTyped.ReferenceFields != null)
                        && (StringUtility.Join(leftTyped.ReferenceFields, ";") == StringUtility.Join(rightTyped.ReferenceFields, ";"))));
                }
            }

            {
                var leftTyped = left as RichTextResourceLink;
                if (leftTyped != null)
                {
                    var rightTyped = (RichTextResourceLink)right;
                    return (leftTyped.ResourceId == rightTyped.ResourceId)
                        && (leftTyped.Position == rightTyped.Position)
                        && (leftTyped.Reference == rightTyped.Reference)
                        && (leftTyped.Headword == rightTyped.Headword)
                        && (leftTyped.HeadwordLanguage == rightTyped.HeadwordLanguage)
                        && (leftTyped.OverrideReference == rightTyped.OverrideReference)
                        && (leftTyped.Offset == rightTyped.Offset);
                }
            }

            {
                var leftTyped = left as RichTextReverseInterlinearReferenceLink;
                if (leftTyped != null)
                {
                    var rightTyped = (RichTextReverseInterlinearReferenceLink) right;
                    return (leftTyped.ResourceId == rightTyped.ResourceId)
                        && (leftTyped.DocumentPosition == rightTyped.DocumentPosition)
                        && (leftTyped.Reference == rightTyped.Reference);
                }
            }

            // Data types other than the three checked above are never merged.
            return false;
        }
    }
}
