using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Notes.Contracts
{
    /// <summary>
    /// The response to a popular highlights request.
    /// </summary>
    public sealed class ListPopularHighlightsResponseDto
    {
        /// <summary>
        /// Gets the highlights in the response.
        /// </summary>
        [JsonProperty("highlights", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<PopularHighlightDto> Highlights { get; set; }
    }

    /// <summary>
    /// A popular highlight.
    /// </summary>
    public sealed class PopularHighlightDto
    {
        /// <summary>
        /// The start of the range.
        /// </summary>
        [JsonProperty("start", NullValueHandling = NullValueHandling.Ignore)]
        public int Start { get; set; }

        /// <summary>
        /// Gets the end of the range.
        /// </summary>
        [JsonProperty("end", NullValueHandling = NullValueHandling.Ignore)]
        public int End { get; set; }

        /// <summary>
        /// Gets the number of users who highlighted this range.
        /// </summary>
        [JsonProperty("count", NullValueHandling = NullValueHandling.Ignore)]
        public int Count { get; set; }
    }
}
