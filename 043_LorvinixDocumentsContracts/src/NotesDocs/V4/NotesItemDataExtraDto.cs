using System.Collections.ObjectModel;
using Lorvinix.Documents.Contracts.Labels.V1;
using Sytato.Utility.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#if !CLUSTER_EXPORT_HACK
namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    public sealed class NotesItemDataExtraDto
    {
        [JsonProperty("v4Attributes", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<LabelAttributeData> V4Attributes { get; set; }
    }
}
#endif
