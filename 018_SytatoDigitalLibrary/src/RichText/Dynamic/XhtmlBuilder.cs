using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.RichText.Dynamic
{
    /// <summary>
    /// This class wraps a single RichTextElement. It's intended usage is to accumulate
    /// a (possibly hierarchical) XHTML element structure using RichTextElements as input.
    /// The caller is responsible for maintaining the hierarchy, and access to the RichTextelement,
    /// and inputting per-RichTextElement css tag names and css classes.
    /// This class then takes care of combining any parent-child css class names appropriately,
    /// and translating them into the final XML tree.
    /// XXX HACK: This class supports not creating
    /// its own XElement, but rather just passing through it's (presumably-sinlge) child.
    /// This was implemented to support sup-sub in the case that we don't have a true
    /// css style as a <span> element (e.g. SBLGNT v. 1.0). There must be a cleaner way...
    /// </summary>
    public class XhtmlBuilder
    {
        private readonly RichTextElement m_richTextElement;
        private readonly List<XhtmlBuilder> m_children;
        private readonly List<XNode> m_beforeNodes;
        private readonly List<XNode> m_afterNodes;
        private XElement m_xElement;
        private bool m_skipDescendants;
        private XhtmlBuilder m_parent;

        private CssStyles m_styles;

        public XhtmlBuilder(RichTextElement richTextElement = null, XhtmlBuilder parent = null)
        {
            m_richTextElement = richTextElement;
            m_beforeNodes = new List<XNode>();
            m_afterNodes = new List<XNode>();
            m_children = new List<XhtmlBuilder>();

            if (parent != null)
            {
                // Linking to the parent happens at the end of construction, because AddChild can
                // throw when an ancestor skips descendants; the builder then exists but was never
                // added to Children.
                parent.AddChild(this);
            }
        }

        public RichTextElement RichTextElement { get { return m_richTextElement; } }

        /// <summary>
        /// null if we never created this. In the event that something goes wrong earlier,
        /// note that we could end up with styles without an element.
        /// </summary>
        public XElement XElement { get { return m_xElement; } set { m_xElement = value; } }

        public void SetXElement(XName name)
        {
            XElement = new XElement(name);
        }

        public void SetXElementIfHasStyles(XName name)
        {
            if (!Styles.IsEmpty())
            {
                SetXElement(name);
            }
        }

        public bool SkipDescendants { get { return m_skipDescendants; } }

        public void SetSkipDescendants()
        {
            m_skipDescendants = true;
        }

        /// <summary>
        /// Contains the styles for this element only.
        /// </summary>
        [NotNull]
        public CssStyles Styles
        {
            get { return m_styles; }
            set
            {
                // Styles is never null once set, but m_styles starts null, so reading Styles or
                // calling SetXElementIfHasStyles before assigning it would throw a
                // NullReferenceException.
                if (value == null) { throw new ArgumentNullException("value"); }
                m_styles = value;
            }
        }

        [CanBeNull]
        public XhtmlBuilder Parent { get { return m_parent; } }

        public IEnumerable<XhtmlBuilder> GetAncestors()
        {
            for (XhtmlBuilder parent = Parent; parent != null; parent = parent.Parent)
            {
                yield return parent;
            }
        }

        [NotNull]
        public List<XhtmlBuilder> Children { get { return m_children; } }

        public void AddChild(XhtmlBuilder child)
        {
            AddChildCore(child);
        }

        /// <summary>
        /// If none of our children have XNodes, then we don't want to have them either
        /// because we are just a pointless wrapper around them.
        /// </summary>
        public void ClearSelfIfNoChildXNodes()
        {
            // Before and after nodes count as content, so a builder that has only these keeps
            // them; only when no child has any nodes is this wrapper's own output dropped.
            if (!AnyChildrenHaveXNodes())
            {
                ClearSelf();
            }
        }

        /// <summary>
        /// Children are kept, so ToXNodes still emits their nodes in place of this builder's own,
        /// unless SkipDescendants is set.
        /// </summary>
        public void ClearSelf()
        {
            m_beforeNodes.Clear();
            m_afterNodes.Clear();
            m_xElement = null;
        }

        public bool HasXNodes()
        {
            // Styles are left out, so a builder holding only styles counts as empty and can be
            // removed by ClearSelfIfNoChildXNodes.
            return m_beforeNodes.Count != 0 || m_afterNodes.Count != 0 || m_xElement != null
                   || AnyChildrenHaveXNodes(); // does not count our styles, intentionally
        }

        public bool AnyChildrenHaveXNodes()
        {
            return m_children.Any(x => x.HasXNodes());
        }

        public IEnumerable<XNode> ToXNodes()
        {
            foreach (XNode beforeNode in m_beforeNodes)
            {
                yield return beforeNode;
            }

            if (m_xElement != null)
            {
                // The stored element serves as a template that is copied, never mutated, so
                // calling ToXNodes more than once does not stack up duplicate styles or children.
                XElement newElement = new XElement(m_xElement);

                // Add the current styles to the element
                foreach (XAttribute attribute in Styles.RenderAttributes())
                {
                    // SetAttributeValue overwrites any attribute of the same name already on the
                    // template element.
                    newElement.SetAttributeValue(attribute.Name, attribute.Value);
                }

                // Add the contents to the element
                if (!SkipDescendants)
                {
                    List<XhtmlBuilder> children = Children;
                    // Children are rendered recursively and lazily, in insertion order, before the
                    // element is yielded.
                    foreach (XNode xNode in children.SelectMany(x => x.ToXNodes()))
                    {
                        newElement.Add(xNode);
                    }
                }
                yield return newElement;
            }
            else
            {
                // There's no XElement for the current builder, so keep the chidren at their level in the tree.
                if (!SkipDescendants)
                {
                    List<XhtmlBuilder> children = Children;
                    // With no element of its own, this builder is transparent and its children's
                    // nodes are returned flat, between the before and after nodes.
                    foreach (XNode xNode in children.SelectMany(x => x.ToXNodes()))
                    {
                        yield return xNode;
                    }
                }
            }

            foreach (XNode afterNode in m_afterNodes)
            {
                yield return afterNode;
            }
        }

        public void AddBeforeNode(XNode node)
        {
            m_beforeNodes.Add(node);
        }

        public void AddAfterNode(XNode node)
        {
            m_afterNodes.Add(node);
        }

        private void AddChildCore(XhtmlBuilder child)
        {
            // The parent link is set before the ancestor check, so if the check throws, the child
            // keeps this parent even though it was never added to Children.
            child.m_parent = this;

            // Skipping cascades down: a child added under a skipping builder inherits the flag, so
            // the whole subtree stays skipped.
            if (SkipDescendants) { child.SetSkipDescendants(); }

            if (SkipDescendants == false)
            {
                // A non-skipping builder must not sit below a skipping one. Each newly added child
                // passes this check against the ancestor chain.
                if (GetAncestors().Any(x => x.SkipDescendants))
                {
                    throw new InvalidOperationException("SkipDescendants==false so all ancestors must also have SkipDescendants==false");
                }
            }

            m_children.Add(child);
        }
    }
}
