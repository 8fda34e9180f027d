/*
 * Abstract base for synchronized items. It holds the metadata its subclasses share: sync ID,
 * deletion flag, optional version and epoch, modified date and raw extra-properties JSON.
 * Subclasses add their content and check the sync ID kind in their own constructors, after this
 * constructor has already rejected null. Each subclass also defines content equivalence.
 */
using System;

namespace Lorvinix.InterlinearDocumentServices
{
    public abstract class SyncItem
    {
        /// <summary>
        /// Only syncId is validated. Version and epoch may be null, and extraPropertiesJson is
        /// stored unparsed and may be null.
        /// </summary>
        protected SyncItem(
            SyncId syncId,
            bool isDeleted,
            long? version,
            int? epoch,
            DateTimeOffset modifiedDate,
            string extraPropertiesJson
            )
        {
            if (syncId == null)
                throw new ArgumentNullException("syncId");

            m_syncId = syncId;
            m_isDeleted = isDeleted;
            m_version = version;
            m_epoch = epoch;
            m_modifiedDate = modifiedDate;
            m_extraPropertiesJson = extraPropertiesJson;
        }

        public SyncId SyncId
        {
            get
            {
                return m_syncId;
            }
        }

        public bool IsDeleted
        {
            get
            {
                return m_isDeleted;
            }
        }

        public long? Version
        {
            get
            {
                return m_version;
            }
        }

        public int? Epoch
        {
            get
            {
                return m_epoch;
            }
        }

        public DateTimeOffset ModifiedDate
        {
            get
            {
                return m_modifiedDate;
            }
        }

        public string ExtraPropertiesJson
        {
            get
            {
                return m_extraPropertiesJson;
            }
        }

        /// <summary>
        /// Forwards directly to the subclass and does no null or type check itself; the overrides
        /// shown return false through their as-casts for null or other item types.
        /// </summary>
        public bool IsContentEquivalentTo(SyncItem other)
        {
            return IsContentEquivalentToCore(other);
        }

        protected abstract bool IsContentEquivalentToCore(SyncItem other);

        private readonly SyncId m_syncId;

        private readonly bool m_isDeleted;

        private readonly long? m_version;

        private readonly int? m_epoch;

        private readonly DateTimeOffset m_modifiedDate;

        private readonly string m_extraPropertiesJson;
    }
}
