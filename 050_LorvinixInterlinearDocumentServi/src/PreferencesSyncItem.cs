/*
 * Immutable sync item that holds a preferences payload as one non-empty string on top of the
 * SyncItem metadata. It requires a preferences-kind sync ID. Content equivalence compares only
 * that string ordinally, so any difference of even one character makes two items differ.
 */
using System;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class PreferencesSyncItem : SyncItem
    {
        public PreferencesSyncItem(
            SyncId syncId,
            bool isDeleted,
            long? version,
            int? epoch,
            DateTimeOffset modifiedDate,
            string values,
            string extraPropertiesJson
            )
            : base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
        {
            // The payload is not parsed or validated beyond being non-null and non-empty.
            if (values == null)
                throw new ArgumentNullException("values");
            if (values.Length == 0)
                throw new ArgumentException("values must not be empty.", "values");

            if (syncId.Kind != SyncItemKind.Preferences)
                throw new ArgumentException("syncId must be a preferences sync ID.", "syncId");

            m_values = values;
        }

        public string Values
        {
            get
            {
                return m_values;
            }
        }

        protected override bool IsContentEquivalentToCore(SyncItem other)
        {
            var otherTyped = other as PreferencesSyncItem;
            return
                otherTyped != null &&
                otherTyped.Values == this.Values;
        }

        private readonly string m_values;
    }
}
