/*
 * Strips inline and tab content that lies outside every field carrying one of the configured
 * names, while keeping the block structure around it. ExecuteCore walks each element together with
 * its ancestry and keeps a stack with one action per open start element, which decides whether the
 * matching end is dropped. Omitted inline containers are flattened into clones whose formatting is
 * passed on to the elements that are kept inside them.
 */
using System.Collections.Generic;
using System.Linq;

using Sytato.RichText;
using Sytato.RichText.Filters;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
    public abstract class RichTextFieldTextOnlyFilterBase : RichTextFilter
    {
        protected RichTextFieldTextOnlyFilterBase(IEnumerable<string> fieldNames)
        {
            m_fieldNames = fieldNames;
        }

        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            bool bInBible = false;

            // Records the stack depth at which the matching field opened; -1 means no such field
            // is open.
            int nBibleDepthStart = -1;
            Stack<EndElementAction> stackActions = new Stack<EndElementAction>();

            // Holds one flattened clone for each omitted inline container that is still open; the
            // top clone gives its formatting to kept elements.
            Stack<RichTextElement> stackOmittedContainers = new Stack<RichTextElement>();

            foreach (var listAncestry in seqRichText.EnumerateWithAncestry())
            {
                var e = listAncestry.First();
                bool bOmit = false;

                // Only the outermost matching field switches the mode on, so a matching field
                // nested inside another does not reset nBibleDepthStart.
                if (!bInBible && e is RichTextField && IncludesRequiredField(((RichTextField)e).Fields))
                {
                    bInBible = true;
                    // The field's own start is pushed right after this, so its matching end brings
                    // the count back to this value.
                    nBibleDepthStart = stackActions.Count;
                }

                if (bInBible)
                {
                    if (e.IsStart)
                        stackActions.Push(EndElementAction.Ignore);
                    else if (e.IsEnd)
                    {
                        stackActions.Pop();
                        // Returning to the recorded depth means the field that opened the mode has
                        // just closed.
                        if (stackActions.Count == nBibleDepthStart)
                        {
                            bInBible = false;
                            nBibleDepthStart = -1;
                        }
                    }
                }
                else if (e is RichTextInline || e is RichTextTab)
                {
                    if (e.IsStart)
                    {
                        stackActions.Push(EndElementAction.Remove);
                        // The ancestry runs from the element up to the root, so after Reverse it
                        // runs from the root down. The fold clones each level onto its parent's
                        // inherited formatting and ends with a clone of this element that carries
                        // the combined style.
                        RichTextElement elemOmittedContainer = listAncestry.Reverse().Aggregate((parent, current) =>
                        {
                            var clone = current.Clone();
                            clone.InheritFrom(parent);
                            return clone;
                        });
                        stackOmittedContainers.Push(elemOmittedContainer);
                    }
                    // Inline and tab elements outside a matching field are dropped, whether or not
                    // they open a container.
                    bOmit = true;
                }
                else
                {
                    if (e.IsStart)
                        stackActions.Push(EndElementAction.Ignore);
                    else if (e.IsEnd)
                    {
                        // An end is dropped only when its start was an omitted inline element; its
                        // flattened clone is popped at the same time.
                        bOmit = stackActions.Pop() == EndElementAction.Remove;
                        if (bOmit)
                            stackOmittedContainers.Pop();
                    }
                }

                if (!bOmit)
                {
                    // InheritFrom is called on the yielded element itself, not a copy, so kept
                    // elements take on the formatting of the omitted inline container that wraps
                    // them.
                    if (stackOmittedContainers.Count > 0) e.InheritFrom(stackOmittedContainers.Peek());
                    yield return e;
                }
            }
        }

        protected bool IncludesRequiredField(IEnumerable<string> fieldNames)
        {
            // Returns true when the element's field names share at least one name with the
            // configured set.
            return m_fieldNames.Any(f => fieldNames.Contains(f));
        }

        /// <summary>
        /// Tells the end-element handler whether to keep or drop the end that matches each start.
        /// </summary>
        internal enum EndElementAction
        {
            Ignore,
            Remove,
        }

        readonly private IEnumerable<string> m_fieldNames;
    }
}
