/*
 * Gives tree navigation over a flat rich text list without building a tree. GetRootNode makes one
 * pass with a stack of open start elements, recording for each index its parent index and the
 * index where its subtree ends. Nodes are small values that pair that shared table with an index,
 * and -1 stands for a virtual root above the top-level elements. Parent, FirstChild, NextSibling
 * and the NextNode properties work only by index arithmetic over those arrays.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.RichText
{
    public struct RichTextNode : IEquatable<RichTextNode>
    {
        /// <summary>
        /// One table shared by every node derived from the same root. Parents[i] is the index of
        /// the enclosing start element, or -1 at top level. Ends[i] is the index of i's end
        /// element, i itself for a leaf, and -1 for an end element.
        /// </summary>
        private sealed class RichTextNodeSource
        {
            public ReadOnlyCollection<RichTextElement> RichText { get; set; }
            public int[] Parents { get; set; }
            public int[] Ends { get; set; }
        }

        public static RichTextNode GetRootNode(ReadOnlyCollection<RichTextElement> listRichText)
        {
            if (listRichText == null)
            {
                throw new ArgumentNullException("listRichText");
            }

            int cElements = listRichText.Count;
            int[] rgnParents = new int[cElements];
            int[] rgnEnds = new int[cElements];
            Stack<int> stackNodes = new Stack<int>();
            // The -1 sentinel gives top-level elements -1 as their parent, the same index the root
            // node uses.
            stackNodes.Push(-1);

            // Example for Paragraph, Run, End: index 0 gets parent -1, index 1 gets parent 0 and
            // end 1, and index 2 gets end -1 and parent -1. Popping index 0 at the end sets
            // Ends[0] = 2.
            for (int iElement = 0; iElement < cElements; iElement++)
            {
                RichTextElement elem = listRichText[iElement];
                if (elem.IsStart)
                {
                    rgnParents[iElement] = stackNodes.Peek();
                    stackNodes.Push(iElement);
                }
                else if (elem.IsEnd)
                {
                    // End elements are marked -1 so the NextNode scans skip them. The parent is
                    // read after the pop, so an end element shares the parent of the start it
                    // closes.
                    rgnEnds[iElement] = -1;
                    rgnEnds[stackNodes.Pop()] = iElement;
                    rgnParents[iElement] = stackNodes.Peek();
                }
                else
                {
                    rgnParents[iElement] = stackNodes.Peek();
                    rgnEnds[iElement] = iElement;
                }
            }

            var source = new RichTextNodeSource
            {
                RichText = listRichText,
                Parents = rgnParents,
                Ends = rgnEnds
            };
            return new RichTextNode(source, -1);
        }

        private readonly RichTextNodeSource m_source;
        private readonly int m_nIndex;

        public RichTextElement Element
        {
            get
            {
                // The root, index -1, has no element; RichText and Parent return null for it by
                // the same check.
                if (m_nIndex < 0)
                {
                    return null;
                }

                return m_source.RichText[m_nIndex];
            }
        }

        public ReadOnlyCollection<RichTextElement> RichText
        {
            get
            {
                if (m_nIndex < 0)
                {
                    return null;
                }

                // The slice runs from the start element through its end, inclusive. In the example
                // above, node 0 covers 2 - 0 + 1 = 3 elements, and a leaf covers 1.
                return m_source.RichText.GetVirtualSlice(m_nIndex, m_source.Ends[m_nIndex] - m_nIndex + 1);
            }
        }

        public RichTextNode? Parent
        {
            get
            {
                if (m_nIndex < 0)
                {
                    return null;
                }

                // For a top-level node this yields index -1, which is the root again.
                return new RichTextNode(m_source, m_source.Parents[m_nIndex]);
            }
        }

        public RichTextNode? FirstChild
        {
            get
            {
                // This also works for the root, since index -1 tests element 0. The element right
                // after a start is its first child unless it is that start's own end element,
                // whose parent differs. A leaf is never a parent, so it gets null.
                if (m_nIndex + 1 >= m_source.Parents.Length)
                {
                    return null;
                }

                if (m_source.Parents[m_nIndex + 1] != m_nIndex)
                {
                    return null;
                }

                return new RichTextNode(m_source, m_nIndex + 1);
            }
        }

        public RichTextNode? NextSibling
        {
            get
            {
                if (m_nIndex < 0)
                {
                    return null;
                }

                // A sibling can only begin right after this node's end. If that element has
                // another parent, as the enclosing start's own end element does, there is none.
                int nNextIndex = m_source.Ends[m_nIndex] + 1;

                if (nNextIndex >= m_source.Parents.Length)
                {
                    return null;
                }

                if (m_source.Parents[nNextIndex] != m_source.Parents[m_nIndex])
                {
                    return null;
                }

                return new RichTextNode(m_source, nNextIndex);
            }
        }

        public RichTextNode? NextNode
        {
            get
            {
                // Steps in document order to the next element that is not an end element, so
                // children come before siblings. From the root (-1) the scan begins at element 0.
                int nNextIndex = m_nIndex;
                int nCount = m_source.Ends.Length;

                while (++nNextIndex < nCount)
                {
                    if (m_source.Ends[nNextIndex] == -1)
                    {
                        continue;
                    }

                    return new RichTextNode(m_source, nNextIndex);
                }

                return null;
            }
        }

        public RichTextNode? NextNodeAfterChildren
        {
            get
            {
                if (m_nIndex < 0)
                {
                    return null;
                }

                // Starting from this node's end index skips its whole subtree. The next non-end
                // element may be a sibling or an element after an ancestor's end.
                int nNextIndex = m_source.Ends[m_nIndex];
                int nCount = m_source.Ends.Length;

                while (++nNextIndex < nCount)
                {
                    if (m_source.Ends[nNextIndex] == -1)
                    {
                        continue;
                    }

                    return new RichTextNode(m_source, nNextIndex);
                }

                return null;
            }
        }

        private RichTextNode(RichTextNodeSource source, int nIndex)
        {
            m_source = source;
            m_nIndex = nIndex;
        }

        /// <summary>
        /// Nodes are equal only when they share the same table object. So nodes from two
        /// GetRootNode calls on the same list never compare equal, even at the same index.
        /// </summary>
        public bool Equals(RichTextNode other)
        {
            return m_source == other.m_source && m_nIndex == other.m_nIndex;
        }

        public override bool Equals(object obj)
        {
            return obj is RichTextNode && Equals((RichTextNode)obj);
        }

        public override int GetHashCode()
        {
            // Only the index is hashed, which fits Equals because equal nodes always have equal
            // indices.
            return m_nIndex;
        }

        public static bool operator ==(RichTextNode left, RichTextNode right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RichTextNode left, RichTextNode right)
        {
            return !left.Equals(right);
        }
    }
}
