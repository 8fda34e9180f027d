using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.Labels.V1;
using Lorvinix.Sync;
using Newtonsoft.Json;

#if !CLUSTER_EXPORT_HACK
namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    public sealed class LabelData : IHasEquivalence<LabelData>
    {
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("attributes", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<LabelAttributeData> Attributes { get; set; }

        public LabelData Clone()
        {
            return new LabelData
            {
                Name = Name,
                Attributes = Attributes == null ? null : Attributes.Select(x => x.Clone()).ToReadOnlyCollection()
            };
        }

        public bool IsEquivalentTo(LabelData other)
        {
            return other != null &&
                   other.Name == Name &&
                   Equivalence.AreSequencesEquivalent(other.Attributes, Attributes);
        }

        public void Validate()
        {
            var groupedNameTuples = ListUtility.EmptyIfNull(Attributes).GroupBy(label => label.Name);
            if (groupedNameTuples.Any(name => name.Count() > 1))
                throw new SyncItemException("Label attributes must have unique names.");
        }
    }
}
#endif
