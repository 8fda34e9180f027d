/*
 * Joins adjacent fields that have equal content properties and the same set of field names into
 * one field. A stack tracks open start elements. When an end element closes a field, that end is
 * held back and the field stays on the stack. If the very next element starts a matching field,
 * both the held end and the new start are dropped, so the second field's content continues inside
 * the first; any other element first releases the held end. Ends released this way are
 * RichTextEndElement.Instance, not the input end element.
 */
using System.Collections.Generic;

namespace Sytato.RichText.Filters
{
    public sealed class RichTextMergeFieldsFilter : RichTextFilter
    {
        protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
        {
            var startElements = new Stack<RichTextElement>();
            RichTextField previousField = null;

            foreach (var elem in seqRichText)
            {
                if (elem.IsStart)
                {
                    bool shouldMerge = false;
                    if (previousField != null)
                    {
                        var field = elem as RichTextField;
                        shouldMerge = field != null 
                                        && RichTextContent.ContentPropertiesAreEqual(previousField, field) 
                                        && FieldsAreEqual(previousField, field);
                        if (!shouldMerge)
                        {
                            // Close the last field.
                            startElements.Pop();
                            yield return RichTextEndElement.Instance;
                        }
                        // Cleared in both cases: after a merge the first field stays on the stack,
                        // and the second field's end is held back again when it comes, so a chain
                        // of matching fields becomes one. Example: field a, run x, end, field a,
                        // run y, end becomes field a, run x, run y, end.
                        previousField = null;
                    }

                    if (!shouldMerge)
                    {
                        // Normal start.
                        startElements.Push(elem);
                        yield return elem;
                    }
                }
                else
                {
                    // We want to close the last field at the first non-start.
                    // Any formatting run would break that field up.
                    if (previousField != null ) 
                    {
                        startElements.Pop();
                        yield return RichTextEndElement.Instance;
                        previousField = null;
                    }

                    if (elem.IsEnd)
                    {
                        // Don't close our field quite yet.
                        if (startElements.Peek() is RichTextField)
                        { 
                            previousField = startElements.Peek() as RichTextField; 
                        }
                        else
                        {
                            // Normal end.
                            yield return elem;
                            startElements.Pop();
                        }
                    }
                    else
                    {
                        // Normal text.
                        yield return elem;
                    }
                }
            }

            // A field closed by the last element is still held back here; its end is emitted so
            // the output stays balanced.
            if (previousField != null)
            {
                yield return RichTextEndElement.Instance;
            }
        }

        /// <summary>
        /// Compares field names as sets, so order and repeats are ignored: a, b equals b, a, a. A
        /// null list equals only another null list, not an empty one.
        /// </summary>
        internal static bool FieldsAreEqual(RichTextField left, RichTextField right)
        {
            if (left.Fields == null) return right.Fields == null;
            if (right.Fields == null) return false;
            return new HashSet<string>(left.Fields).SetEquals(right.Fields);
        }
    }
}
