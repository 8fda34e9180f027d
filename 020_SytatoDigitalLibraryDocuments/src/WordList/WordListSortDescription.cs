/*
 * Describes one word-list sort entry, serialized by Newtonsoft.Json under the keys name, direction
 * and group.
 */
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Documents.WordList
{
   public sealed class WordListSortDescription
   {
      [JsonProperty("name")]
      public string Name { get; set; }

      [JsonProperty("direction")]
      public WordListSortDirection WordListSortDirection { get; set; }

      [JsonProperty("group")]
      public bool IsGroup { get; set; }
   }
}
