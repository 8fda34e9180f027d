/*
 * Applies formatting templates to a sequence. For each element, every entry in Elements whose
 * runtime type matches the element's type is merged, in collection order, into a clone of that
 * element through InheritFrom. Elements with no matching template are yielded unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.RichText.Filters
{
    [ObjectiveCVisible]
    public class RichTextChangeFormattingFilter : RichTextFilter
    {
        private readonly Collection<RichTextElement> m_collElements;

        public RichTextChangeFormattingFilter()
        {
            m_collElements = new Collection<RichTextElement>();
        }

        public Collection<RichTextElement> Elements
        {
            get { return m_collElements; }
        }

        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            using (IEnumerator<RichTextElement> elemIterator = seqRichText.GetEnumerator())
            {
                while (elemIterator.MoveNext())
                {
                    RichTextElement elem = elemIterator.Current;

                    // The match is on the exact type, so a template of a base type does not apply
                    // to derived elements. The query is deferred and runs again both at Any and at
                    // the foreach below.
                    IEnumerable<RichTextElement> seqElementsOfSameType =
                        from p in m_collElements
                        where p.GetType() == elem.GetType()
                        select p;

                    if (seqElementsOfSameType.Any())
                    {
                        // InheritFrom is applied to the clone, not to the input element. With
                        // several matching templates, each is applied in turn, so a later one acts
                        // after an earlier one.
                        RichTextElement elemClone = elem.Clone();

                        foreach (RichTextElement replacement in seqElementsOfSameType)
                        {
                            elemClone.InheritFrom(replacement);
                        }

                        yield return elemClone;
                    }
                    else
                    {
                        yield return elem;
                    }
                }
            }
        }
    }
}
