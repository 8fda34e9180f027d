using System.Collections.Generic;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.NotesDocs.Synchronization;
using Lorvinix.Sync;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;

#if !CLUSTER_EXPORT_HACK
namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    public sealed class CreateNotesItemsRequest
    {
        [JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
        public SyncClientIds ClientIds { get; set; }

        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<NotesItemRevisionData> Items { get; set; }
    }
}
#endif
