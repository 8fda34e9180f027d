using System.Collections.Generic;
using System.ComponentModel;
using Lorvinix.Documents.Contracts.NotesDocs.Synchronization;
using Lorvinix.Sync;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;

#if !CLUSTER_EXPORT_HACK
namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    public sealed class GetNotesItemsRequest
    {
        [JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
        public SyncClientIds ClientIds { get; set; }

        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<NotesItemRevisionId> Items { get; set; }

        [JsonProperty("allowPartial", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool AllowPartial { get; set; }
    }
}
#endif
