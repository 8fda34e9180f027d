using Newtonsoft.Json;

namespace Lorvinix.Documents.Notes.Contracts
{
    /// <summary>
    /// Indicates whether there are any popular highlights for a resource.
    /// </summary>
    public sealed class GetPopularHighlightsExistResponseDto
    {
        /// <summary>
        /// Gets true if popular highlights exist for the specified resource; false, otherwise.
        /// </summary>
        [JsonProperty("exist")]
        public bool Exist { get; set; }
    }
}
