/*
 * Immutable sync item for one fragment. It adds a status and an optional translation to the shared
 * metadata in SyncItem. The constructor caps the translation length and requires a fragment-kind
 * sync ID, and content equivalence compares only the status and the translation.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class FragmentSyncItem : SyncItem
    {
        /// <summary>
        /// Inclusive bound: 1000 characters pass and 1001 throw. A null or empty translation is
        /// accepted.
        /// </summary>
        public static readonly int MaxTranslationLength = 1000;

        public FragmentSyncItem(
            SyncId syncId,
            bool isDeleted,
            long? version,
            int? epoch,
            DateTimeOffset modifiedDate,
            FragmentStatus status,
            string translation,
            string extraPropertiesJson
            )
            : base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
        {
            if (translation != null && translation.Length > MaxTranslationLength)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Translation length must not exceed {0} characters.", MaxTranslationLength));
            }

            // syncId is known to be non-null here, because the base constructor has already
            // rejected null.
            if (syncId.Kind != SyncItemKind.Fragment)
                throw new ArgumentException("syncId must be a fragment sync ID.", "syncId");

            m_status = status;
            m_translation = translation;
        }

        public FragmentStatus Status
        {
            get
            {
                return m_status;
            }
        }

        public string Translation
        {
            get
            {
                return m_translation;
            }
        }

        /// <summary>
        /// Base metadata is ignored. Translations are compared ordinally, so a null translation
        /// equals only another null translation.
        /// </summary>
        protected override bool IsContentEquivalentToCore(SyncItem other)
        {
            var otherTyped = other as FragmentSyncItem;
            return
                otherTyped != null &&
                this.Status == otherTyped.Status &&
                this.Translation == otherTyped.Translation;
        }

        private readonly FragmentStatus m_status;

        private readonly string m_translation;
    }
}
