/*
 * Holds one OCR term of a page: its text plus a box given as left, top, width and height doubles.
 * BookPageDto keeps these in its Terms list.
 */
using Newtonsoft.Json;

namespace Lorvinix.Books.Client.Dtos
{
    public sealed class BookTermDto
    {
        [JsonProperty("term")]
        public string Term
        {
            get; set;
        }

        [JsonProperty("left")]
        public double Left
        {
            get; set;
        }

        [JsonProperty("top")]
        public double Top
        {
            get; set;
        }

        [JsonProperty("width")]
        public double Width
        {
            get; set;
        }

        [JsonProperty("height")]
        public double Height
        {
            get; set;
        }
    }
}
