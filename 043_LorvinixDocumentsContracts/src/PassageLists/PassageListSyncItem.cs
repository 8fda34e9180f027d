using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Json;
using Lorvinix.Documents.Contracts.ResourceLists;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.PassageLists
{
    /// <summary>
    /// A passage list: its items (references and headings) and the resources its passages are previewed in.
    /// </summary>
    public sealed class PassageListSyncItem : SyncItem
    {
        public const string ServiceName = "PassageLists";

        /// <summary>
        /// The gap between the ranks of neighboring items, leaving room to insert between them.
        /// </summary>
        public static readonly long DefaultRankGap = 1000000000;

        public PassageListSyncItem()
        {
        }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("resourceList", NullValueHandling = NullValueHandling.Ignore)]
        public ResourceList ResourceList { get; set; }

        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<PassageListItem> Items { get; set; }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var o = other as PassageListSyncItem;
            return o != null && Title == o.Title && JsonUtility.ToJson(ResourceList) == JsonUtility.ToJson(o.ResourceList)
                && JsonUtility.ToJson(Items) == JsonUtility.ToJson(o.Items);
        }

        protected override SyncItem CloneCore()
        {
            return new PassageListSyncItem(this);
        }

        protected override void ValidateCore()
        {
            if (ResourceList != null)
                ResourceList.Validate();
            if (Items.EmptyIfNull().Any(x => (x.Reference == null) == (x.Head == null)))
                throw new SyncItemException("Each passage list item must be either a reference or a heading.");
        }

        private PassageListSyncItem(PassageListSyncItem source)
            : base(source)
        {
            Title = source.Title;
            ResourceList = source.ResourceList == null ? null : source.ResourceList.Clone();
            Items = source.Items;
        }
    }

    /// <summary>
    /// One item of a passage list: a reference, or a heading between references.
    /// </summary>
    public sealed class PassageListItem
    {
        [JsonProperty("ref", NullValueHandling = NullValueHandling.Ignore)]
        public string Reference { get; set; }

        [JsonProperty("head", NullValueHandling = NullValueHandling.Ignore)]
        public string Head { get; set; }
    }
}
