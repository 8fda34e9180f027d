/*
 * Keeps only the content of fields whose names appear in Fields, together with the start elements
 * open around each such field and their end elements. At top level, start elements go into a
 * buffer that acts as a stack of open ancestors, each end element removes the last one, and text
 * outside any kept field is dropped. When a start element is a field naming any listed name, the
 * buffered ancestors move to the output. Everything up to that field's matching end is then copied
 * through, with nestingCount tracking the depth. The whole input is read before the list is
 * returned.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.RichText.Filters
{
    public class RichTextIncludeFieldsFilter : RichTextFilter
    {
        private readonly Collection<string> m_listFields;

        public RichTextIncludeFieldsFilter()
        {
            m_listFields = new Collection<string>();
        }
            
        public Collection<string> Fields
        {
            get { return m_listFields; }
        }

        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            var nestingCount = 0;
            // Example with Fields holding x: section start, run a, field start naming x, run b,
            // end, end gives section start, field start, run b, end, end; run a is dropped.
            var bufferedElementsUnlessField = new List<RichTextElement>();
            var outputElements = new List<RichTextElement>();

            foreach (var element in seqRichText)
            {
                if (nestingCount > 0)
                {
                    outputElements.Add(element);
                    if (element.IsEnd)
                    {
                        nestingCount--;
                    }
                    else if (element.IsStart)
                    {
                        nestingCount++;
                    }
                }
                else
                {
                    if (element.IsStart)
                    {
                        var field = element as RichTextField;
                        if (field != null)
                        {
                            var foundField = false;
                            // With an empty Fields collection no field matches, so balanced input
                            // yields an empty result.
                            foreach (var includeField in m_listFields)
                            {
                                if (field.Fields.EmptyIfNull().Contains(includeField))
                                {
                                    outputElements.AddRange(bufferedElementsUnlessField);
                                    bufferedElementsUnlessField.Clear();
                                    nestingCount++;
                                    outputElements.Add(element);
                                    foundField = true;
                                    break;
                                }
                            }
                            if (!foundField)
                            {
                                bufferedElementsUnlessField.Add(element);
                            }
                        }
                        else
                        {
                            bufferedElementsUnlessField.Add(element);
                        }
                    }
                    else if (element.IsEnd)
                    {
                        // An empty buffer means the matching start was already output when a kept
                        // field flushed it, so its end must be output too.
                        if (bufferedElementsUnlessField.Count == 0)
                        {
                            outputElements.Add(element);
                        }
                        else
                        {
                            bufferedElementsUnlessField.RemoveAt(bufferedElementsUnlessField.Count - 1);
                        }
                    }
                }
            }
            return outputElements;
        }
    }
}
