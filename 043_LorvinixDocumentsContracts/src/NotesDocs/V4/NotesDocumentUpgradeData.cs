using System;
using System.Collections.ObjectModel;
using Sytato.Utility.Json.Converters;
using Lorvinix.Documents.Contracts.NotesDocs.Synchronization;
using Lorvinix.Sync;
using Newtonsoft.Json;

#if !CLUSTER_EXPORT_HACK
namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    public sealed class NotesDocumentUpgradeData
    {
        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        [JsonProperty("rev")]
        public long Revision { get; set; }

        [JsonProperty("upgradeItems", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<NotesItemRevisionId> UpgradeItems { get; set; }
    }
}
#endif
