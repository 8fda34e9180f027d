/*
 * Sync item that records a resource use at a date. Setting Date also fills ModifiedDate the first
 * time, so a use carries a modified date without a separate assignment. Equivalence ignores Date
 * entirely.
 */
using System;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.LibraryCatalog
{
    public sealed class ResourceUseSyncItem : SyncItem
    {
        public ResourceUseSyncItem()
        {
        }

        // Automatically mirror date property to modifiedDate
        [JsonProperty("date")]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset? Date
        {
            get => m_date;

            // Only a null ModifiedDate is overwritten. The first Date set fills it, and later sets
            // leave it unchanged.
            set
            {
                m_date = value;
                if (ModifiedDate == null)
                    ModifiedDate = value;
            }
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            // Any two ResourceUseSyncItems count as equivalent, whatever their dates.
            return other is ResourceUseSyncItem;
        }

        protected override SyncItem CloneCore()
        {
            return new ResourceUseSyncItem(this);
        }

        protected override void ValidateCore()
        {
            // no validation
        }

        private ResourceUseSyncItem(ResourceUseSyncItem other) : base(other)
        {
            // This goes through the setter, so ModifiedDate also takes Date if it is still null
            // after the base copy.
            Date = other.Date;
        }

        DateTimeOffset? m_date;
    }
}
