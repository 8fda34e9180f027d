/*
 * Carries a prayer list as a sync item and supplies the compare, copy and check hooks the SyncItem
 * base calls. Ids are GUIDs in lowercase no-dash form: ConvertGuidToId makes that form,
 * ConvertIdToGuid accepts only it, and ValidateCore relies on the latter.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Json;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.PrayerLists
{
    /// <summary>
    /// A prayer list document: its title, group and prayers (keyed by prayer id).
    /// </summary>
    public sealed class PrayerListSyncItem : SyncItem
    {
        public const string ServiceName = "PrayerLists";

        public PrayerListSyncItem()
        {
        }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("groupId", NullValueHandling = NullValueHandling.Ignore)]
        public string GroupId { get; set; }

        [JsonProperty("prayers", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyDictionary<Guid, Prayer> Prayers { get; set; }

        public static string ConvertGuidToId(Guid guid)
        {
            return guid.ToLowerNoDashString();
        }

        /// <summary>
        /// Throws <see cref="SyncItemException"/> unless the id is a GUID in lowercase no-dash form.
        /// </summary>
        public static Guid ConvertIdToGuid(string id)
        {
            Guid guid;
            // The round-trip check rejects other spellings of a valid GUID: an uppercase or dashed
            // id parses but differs from its canonical form, so it throws.
            if (!GuidUtility.TryParse(id, out guid) || id != guid.ToLowerNoDashString())
                throw new SyncItemException("ID must be a GUID in the default format.");
            return guid;
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var o = other as PrayerListSyncItem;
            // Equal counts, plus every key here found in the other with identical JSON, mean the
            // two key sets match. A null dictionary matches only null.
            return o != null && Title == o.Title && GroupId == o.GroupId
                && (Prayers == null ? o.Prayers == null : o.Prayers != null && Prayers.Count == o.Prayers.Count
                    && Prayers.All(x => o.Prayers.TryGetValue(x.Key, out Prayer prayer) && JsonUtility.ToJson(prayer) == JsonUtility.ToJson(x.Value)));
        }

        protected override SyncItem CloneCore()
        {
            return new PrayerListSyncItem(this);
        }

        protected override void ValidateCore()
        {
            ConvertIdToGuid(Id);
            if (Prayers == null)
                throw new SyncItemException("A prayer list must have prayers.");
        }

        private PrayerListSyncItem(PrayerListSyncItem source)
            : base(source)
        {
            Title = source.Title;
            GroupId = source.GroupId;
            // The dictionary reference is shared with the source, not copied, and the Prayer
            // objects inside it stay mutable.
            Prayers = source.Prayers;
        }
    }
}
