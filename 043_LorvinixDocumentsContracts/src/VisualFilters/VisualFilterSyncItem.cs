/*
 * Describes a synced visual filter: JSON-serialized search settings that must include a resource
 * list and may include a range, a selection, queries and free-form extra JSON. It connects to the
 * SyncItem base through three overrides: CloneCore builds a copy with the private copy
 * constructor, IsEquivalentToCore compares every field, and ValidateCore checks the resource list
 * and any nested parts that are present. Clone is a typed wrapper over CloneCore. The static ID
 * helpers map GUIDs to string IDs and back, and reject any ID string that does not round-trip
 * exactly.
 */
using Sytato.Utility;
using Sytato.Utility.Collections;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Invariant;
using Sytato.Utility.Json;
using Sytato.Utility.Web;
using Lorvinix.Documents.Contracts.ResourceLists;
using Lorvinix.Sync;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace Lorvinix.Documents.Contracts.VisualFilters {
    public sealed class VisualFilterSyncItem : SyncItem, IHasTitle {
        public static string ServiceName = "VisualFilters";

        public VisualFilterSyncItem() {
        }

        /// <summary>
        /// Every property is serialized with NullValueHandling.Ignore, so a null value is left out
        /// of the JSON instead of being written as null.
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("searchKind", NullValueHandling = NullValueHandling.Ignore)]
        public VisualFilterSearchKind SearchKind { get; set; }

        [JsonProperty("matchCase", NullValueHandling = NullValueHandling.Ignore)]
        public bool? MatchCase { get; set; }

        [JsonProperty("matchEquivalentReferences", NullValueHandling = NullValueHandling.Ignore)]
        public bool? MatchEquivalentReferences { get; set; }

        [JsonProperty("matchForms", NullValueHandling = NullValueHandling.Ignore)]
        public bool? MatchForms { get; set; }

        [JsonProperty("range", NullValueHandling = NullValueHandling.Ignore)]
        public VisualFilterRange Range { get; set; }

        [JsonProperty("resourceList", NullValueHandling = NullValueHandling.Ignore)]
        public ResourceList ResourceList { get; set; }

        [JsonProperty("morph", NullValueHandling = NullValueHandling.Ignore)]
        public string Morph { get; set; }

        [JsonProperty("selection", NullValueHandling = NullValueHandling.Ignore)]
        public VisualFilterSelection Selection { get; set; }

        [JsonProperty("queries", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<VisualFilterQuery> Queries { get; set; }

        [JsonProperty("extra", NullValueHandling = NullValueHandling.Ignore)]
        public JObject Extra { get; set; }

        public static string ConvertGuidToId(Guid guid) {
            return guid.ToLowerNoDashString();
        }

        /// <summary>
        /// Parses the ID and then formats the parsed GUID again. The ID is accepted only if it
        /// equals that output, so any other spelling GuidUtility can parse throws
        /// SyncItemException, even though it names the same GUID.
        /// </summary>
        public static Guid ConvertIdToGuid(string id) {
            Guid idAsGuid;
            if (!GuidUtility.TryParse(id, out idAsGuid) || id != ConvertGuidToId(idAsGuid)) {
                throw new SyncItemException("ID must be a GUID lower no-dash format.");
            }
            return idAsGuid;
        }

        public VisualFilterSyncItem Clone() {
            return (VisualFilterSyncItem) CloneCore();
        }

        protected override bool IsEquivalentToCore(SyncItem other) {
            var o = other as VisualFilterSyncItem;
            // Scalar fields use ==, and nested objects go through Equivalence. Queries are
            // compared item by item with the equivalence comparer. Extra is compared by JSON
            // content through JToken.DeepEquals, not by reference.
            return o != null
                && o.Title == Title
                && o.SearchKind == SearchKind
                && o.MatchCase == MatchCase
                && o.MatchEquivalentReferences == MatchEquivalentReferences
                && o.MatchForms == MatchForms
                && Equivalence.AreEquivalent(o.Range, Range)
                && Equivalence.AreEquivalent(o.ResourceList, ResourceList)
                && o.Morph == Morph
                && Equivalence.AreEquivalent(o.Selection, Selection)
                && o.Queries.AreEqual(Queries, Equivalence.GetEqualityComparer<VisualFilterQuery>())
                && JToken.DeepEquals(o.Extra, Extra);
        }

        protected override SyncItem CloneCore() {
            return new VisualFilterSyncItem(this);
        }

        protected override void ValidateCore() {
            // ResourceList is the only required part. Range, Selection and each query are
            // validated only when present.
            if (ResourceList == null) {
                throw new SyncItemException("Visual filter missing resource list.");
            }
            ResourceList.Validate();
            Range.IfNotNull(x => x.Validate());
            Selection.IfNotNull(x => x.Validate());
            Queries.IfNotNull(x => x.ForEach(r => r.Validate()));
        }

        private VisualFilterSyncItem(VisualFilterSyncItem source)
            : base(source) {
            Title = source.Title;
            SearchKind = source.SearchKind;
            MatchCase = source.MatchCase;
            MatchEquivalentReferences = source.MatchEquivalentReferences;
            MatchForms = source.MatchForms;
            // Nested objects are cloned, so edits to the copy do not reach the source. Extra below
            // is assigned by reference, so both items share one JObject.
            Range = source.Range.IfNotNull(x => x.Clone());
            ResourceList = source.ResourceList.IfNotNull(x => x.Clone());
            Morph = source.Morph;
            Selection = source.Selection.IfNotNull(x => x.Clone());
            Queries = source.Queries.IfNotNull(x => x.Select(r => r.Clone()).ToReadOnlyCollection());
            Extra = source.Extra;
        }
    }
}
