/*
 * Pairs a reference with its rich text, the form in which EachVerse yields each verse.
 */
using System.Collections.Generic;
using Sytato.DataTypes;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.RichText
{
    public class ReferenceRichTextTuple
    {
        public DataTypeReference Reference { get; set; }
        public IEnumerable<RichTextElement> RichText { get; set; }
    }
}
