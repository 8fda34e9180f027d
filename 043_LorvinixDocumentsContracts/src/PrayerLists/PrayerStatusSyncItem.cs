/*
 * Carries one prayer's per-user status as a sync item and supplies the compare, copy and check
 * hooks the SyncItem base calls. Both id conversions are delegated to PrayerListSyncItem, so
 * status ids and prayer list ids follow the same lowercase no-dash GUID rule.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Json;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.PrayerLists
{
    /// <summary>
    /// The user's status of one prayer (its id is the prayer's): when it was last prayed, and its own schedule.
    /// </summary>
    public sealed class PrayerStatusSyncItem : SyncItem
    {
        public const string ServiceName = "PrayerListStatuses";

        public PrayerStatusSyncItem()
        {
        }

        [JsonProperty("lastPrayed", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastPrayed { get; set; }

        [JsonProperty("schedule", NullValueHandling = NullValueHandling.Ignore)]
        public PrayerSchedule Schedule { get; set; }

        public static string ConvertGuidToId(Guid guid)
        {
            return PrayerListSyncItem.ConvertGuidToId(guid);
        }

        public static Guid ConvertIdToGuid(string id)
        {
            return PrayerListSyncItem.ConvertIdToGuid(id);
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var o = other as PrayerStatusSyncItem;
            // Schedules are compared by their serialized JSON, so two distinct schedule objects
            // with equal fields count as equivalent.
            return o != null && LastPrayed == o.LastPrayed && JsonUtility.ToJson(Schedule) == JsonUtility.ToJson(o.Schedule);
        }

        protected override SyncItem CloneCore()
        {
            return new PrayerStatusSyncItem(this);
        }

        protected override void ValidateCore()
        {
            ConvertIdToGuid(Id);
        }

        private PrayerStatusSyncItem(PrayerStatusSyncItem source)
            : base(source)
        {
            LastPrayed = source.LastPrayed;
            // The schedule object is shared by reference with the source rather than copied, so
            // changing a field on the clone's schedule also changes the original's.
            Schedule = source.Schedule;
        }
    }
}
