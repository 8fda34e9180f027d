using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Sytato.DigitalLibrary.RichText
{
   /// <summary>
   /// Defines a filter that applies a named theme to the rich text
   /// </summary>

   [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "We understand the implications of the \"filter\" suffix.")]
   [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "We understand the implications of the \"filter\" suffix")]
   public class RichTextNamedStyleFilter : RichTextFilter
   {
      private readonly string m_strNamedStyle;
      private readonly string m_strFootnoteStyle;
      private readonly string m_strCitationStyle;
      private readonly bool m_bApplyToAllElements;

      /// <summary>
      /// Initializes a new instance of the <see cref="RichTextNamedStyleFilter"/> class.
      /// </summary>
      /// <param name="strNamedStyle">the named style</param>
      /// <param name="strFootnoteStyle">a footnote's named style, or null for default style</param>
      /// <param name="strCitationStyle">a citation's named style, or null for default style</param>
      /// <param name="bApplyToAllElements">whether to apply the named style to all elements or just inline elements.</param>
      public RichTextNamedStyleFilter(string strNamedStyle, string strFootnoteStyle, string strCitationStyle, bool bApplyToAllElements)
      {
         if (strNamedStyle == null)
            throw new ArgumentNullException("strNamedStyle");

         m_strNamedStyle = strNamedStyle;
         m_strFootnoteStyle = strFootnoteStyle;
         m_strCitationStyle = strCitationStyle;
         m_bApplyToAllElements = bApplyToAllElements;
      }

      /// <summary>
      /// An overridable method to perform a filtering operation on a given sequence.
      /// </summary>
      /// <param name="seqRichText">the sequence to filter</param>
      /// <returns>the results of the filter</returns>
      protected override IEnumerable<RichTextElement> ExecuteCore(IEnumerable<RichTextElement> seqRichText)
      {
         // The standard implementation of SytatoPlayer adds named span around entire paragraphs at a time.
         // If a portion of the rich text stream becomes promoted out of the paragraph and into the footnote, it loses the named span and won't get styled
         // This is to fix that
         // if any start/end tags are missing, set to true
         bool bMissingStart = false, bMissingEnd = false;

         // We will iterate through all elements, pushing each start element into the stack.
         // When we find an end element, we try popping the stack -- if we find the matching 
         // start element, it is removed from the stack and placed into the hashset.  If we
         // don't find the matching start element, the end element is also placed into 
         // the hashset.

         // At the end elements in the hashset should be there are missing the corresponding
         // start or end element.

         // We add each element to the list so we only have to iterate once
         Stack<RichTextElement> stackStart = new Stack<RichTextElement>();
         HashSet<RichTextElement> setComplete = new HashSet<RichTextElement>(),
            setIncomplete = new HashSet<RichTextElement>();
         List<RichTextElement> listElements = new List<RichTextElement>();

         // The input is buffered into listElements so it is enumerated only once, and nothing is
         // yielded until the whole sequence has been read.
         foreach (RichTextElement element in seqRichText)
         {
            listElements.Add(element);

            if (element.IsStart)
               stackStart.Push(element);

            if (element.IsEnd)
            {
               // Any end pops the most recent start, whatever its type, so pairing is by nesting
               // depth only. An end with nothing to pop is recorded as incomplete.
               if (stackStart.Count > 0)
                  setComplete.Add(stackStart.Pop());
               else
                  setIncomplete.Add(element);
            }
         }

         // if any start-paragraph spans were missing at the beginning of the list, insert them
         // since some other element might get pushed between the isPrefix and removed from the list
         bool bFoundCompleteElement = setComplete.Any(element => element is RichTextParagraph || element is RichTextSpan);
         // Both flags hang on one test. If no paragraph or span closed inside this stream, a start
         // and an end are both assumed to be missing.
         bMissingStart = !bFoundCompleteElement;
         bMissingEnd = !bFoundCompleteElement;

         // if any paragraphs got pushed into a footnote stream (legacy) then
         // their end is no longer contained in this rich text stream and we need
         // to add an end tag
         RichTextElement first = stackStart.FirstOrDefault(elem => elem is RichTextParagraph);
         // With no open paragraph to insert after, the styled span is yielded first, ahead of
         // every buffered element.
         if (bMissingStart && first == null)
         {
            bMissingStart = false;

            // the paragraph is gone and there's no other place left to ultimately have the
            // named style applied, add it here
            RichTextSpan span = new RichTextSpan();
            span.NamedStyle = m_strNamedStyle;

            yield return span;
         }

         bool bApplyToAll = m_bApplyToAllElements;

         foreach (RichTextElement element in listElements)
         {
            // Only the first orphaned end triggers an extra end element, and it is emitted just
            // before that orphan. bMissingEnd being cleared keeps it to one.
            if (setIncomplete.Contains(element) && bMissingEnd)
            {
               // add the end element that got filtered out
               bMissingEnd = false;
               yield return new RichTextEndElement();
            }

            if (element is RichTextContent)
            {
               // Block elements are styled only when bApplyToAll is set or when their start found
               // a matching end in this stream. Inline content is always styled.
               if (bApplyToAll || element.IsInline || setComplete.Contains(element))
               {
                  string namedStyle = m_strNamedStyle;
                  if (element is RichTextFootnote)
                  {
                     RichTextFootnote footnote = (RichTextFootnote)element;
                     // A citation style is used only when IsCitation is explicitly true and a
                     // non-empty citation style was given. Otherwise a non-empty footnote style is
                     // used, and failing both, the main named style.
                     if (footnote.IsCitation.HasValue && footnote.IsCitation.Value && !m_strCitationStyle.IsNullOrEmpty())
                        namedStyle = m_strCitationStyle;
                     else if (!m_strFootnoteStyle.IsNullOrEmpty())
                        namedStyle = m_strFootnoteStyle;
                  }
                  ((RichTextContent)element).NamedStyle = namedStyle;
               }
            }
            yield return element;

            // The span is yielded after the open paragraph's start element, so it sits inside that
            // paragraph.
            if (bMissingStart && element == first)
            {
               // the unclosed paragraph lost its named span, so open one right inside it
               bMissingStart = false;
               RichTextSpan startSpan = new RichTextSpan();
               startSpan.NamedStyle = m_strNamedStyle;
               yield return startSpan;
            }
         }

         // This runs when no orphaned end was seen in the stream, which closes the span that was
         // opened earlier.
         if (bMissingEnd)
         {
            // one must have ended up in a footnote somewhere in the mix, so add it here
            yield return new RichTextEndElement();
         }
      }
   }
}
