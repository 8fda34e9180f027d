using System.Collections.Generic;
using Sytato.Utility;
using Newtonsoft.Json;

#if !CLUSTER_EXPORT_HACK
namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    public sealed class GetNotesItemsResult
    {
        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<NotesItemRevisionData> Items { get; set; }
    }
}
#endif
