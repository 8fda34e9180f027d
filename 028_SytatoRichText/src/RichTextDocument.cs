/*
 * Holds a document's content, title, style sheet, headers and footers. GetStyledContent runs the
 * content through the style sheet into a new read-only collection, or returns the content itself
 * when no style sheet is set.
 */
using System.Collections.ObjectModel;
using Sytato.RichText.Filters;
using Sytato.Utility;

namespace Sytato.RichText
{
    public class RichTextDocument
    {
        public ReadOnlyCollection<RichTextElement> Content { get; set; }

        public string Title { get; set; }

        public RichTextStyleSheet StyleSheet { get; set; }

        public ReadOnlyCollection<RichTextHeaderOrFooter> HeadersAndFooters { get; set; }

        public ReadOnlyCollection<RichTextElement> GetStyledContent()
        {
            return StyleSheet != null ? StyleSheet.Execute(Content).ToReadOnlyCollection() : Content;
        }
    }
}
