/*
 * Builds a mutable tree of elements from a flat sequence and turns it back into one. The sequence
 * constructor reads children recursively from one shared enumerator: each start element opens a
 * child level, and an end element returns from it. End elements are not stored; GetRichText writes
 * a new one after each start node's children. A tree built from a sequence has a null element at
 * its root.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.RichText
{
    public class RichTextTree
    {
        private RichTextElement m_element;
        private readonly Collection<RichTextTree> m_listChildren;

        public RichTextTree()
        {
            m_listChildren = new Collection<RichTextTree>();
        }

        public RichTextTree(RichTextElement element)
            : this()
        {
            m_element = element;
        }

        public RichTextTree(IEnumerable<RichTextElement> seqRichText)
            : this()
        {
            using (IEnumerator<RichTextElement> itRichText = seqRichText.GetEnumerator())
            {
                ReadChildren(itRichText);
            }
        }

        public RichTextElement Element
        {
            get { return m_element; }
            set { m_element = value; }
        }

        public Collection<RichTextTree> Children
        {
            get { return m_listChildren; }
        }

        public IEnumerable<RichTextElement> GetRichText()
        {
            if (m_element != null)
            {
                yield return m_element;
            }

            foreach (RichTextTree child in m_listChildren)
            {
                foreach (RichTextElement elem in child.GetRichText())
                {
                    yield return elem;
                }
            }

            // Ends are generated here rather than kept from the input, so the output has one end
            // element per start node even when the input stopped before closing it.
            if (m_element != null && m_element.IsStart)
            {
                yield return new RichTextEndElement();
            }
        }

        private void ReadChildren(IEnumerator<RichTextElement> itRichText)
        {
            while (itRichText.MoveNext())
            {
                RichTextElement elem = itRichText.Current;

                // The end element closes the current level and is consumed here. At top level, an
                // extra end element stops reading, so everything after it is dropped.
                if (elem.IsEnd)
                {
                    break;
                }

                var childNode = new RichTextTree(elem);
                m_listChildren.Add(childNode);
                if (elem.IsStart)
                {
                    childNode.ReadChildren(itRichText);
                }
            }
        }
    }
}
