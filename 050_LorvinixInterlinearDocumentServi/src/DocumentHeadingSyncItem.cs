/*
 * Immutable sync item for a document heading. The base SyncItem keeps the shared sync metadata,
 * and this type adds a title, an optional resource ID, a group ID, references and an external ID.
 * The constructor checks the title length, the resource ID length and the sync ID kind, and it
 * throws before any field is set. Content equivalence, reached through
 * SyncItem.IsContentEquivalentTo, compares only the title and the resource ID.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class DocumentHeadingSyncItem : SyncItem
    {
        /// <summary>
        /// Inclusive upper bound on title length: a 500-character title is accepted and a
        /// 501-character title throws.
        /// </summary>
        public static readonly int MaxTitleLength = 500;

        /// <summary>
        /// Inclusive upper bound for a non-null resource ID, which must hold 1 to 50 characters;
        /// null is allowed.
        /// </summary>
        public static readonly int MaxResourceIdLength = 50;

        public DocumentHeadingSyncItem(
            SyncId syncId,
            bool isDeleted,
            long? version,
            int? epoch,
            DateTimeOffset modifiedDate,
            string title,
            int? groupId,
            string resourceId,
            ReadOnlyCollection<string> references,
            Guid? externalId,
            string extraPropertiesJson
        )
            : base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
        {
            // The title is required, so null, empty and overlong values each throw their own
            // exception.
            if (title == null)
                throw new ArgumentNullException("title");
            if (title.Length == 0)
                throw new ArgumentException("title must not be empty.", "title");
            if (title.Length > MaxTitleLength)
                throw new ArgumentException(StringUtility.FormatInvariant("title must not be longer than {0} characters.", MaxTitleLength));

            // resourceId is optional: null skips both checks, and only an empty or overlong string
            // is rejected.
            if (resourceId != null && resourceId.Length == 0)
                throw new ArgumentException("resourceId must not be empty.");
            if (resourceId != null && resourceId.Length > MaxResourceIdLength)
                throw new ArgumentException(StringUtility.FormatInvariant("resourceId must not be longer than {0} characters.", MaxResourceIdLength));

            // The base constructor has already thrown on a null syncId, so Kind can be read safely
            // here; a sync ID of any other kind is refused.
            if (syncId.Kind != SyncItemKind.DocumentHeading)
                throw new ArgumentException("syncId must be a document heading sync ID.", "syncId");

            m_title = title;
            m_resourceId = resourceId;
            m_groupId = groupId;
            // References, group ID and external ID are stored as passed, with no checks, so any of
            // them may be null.
            m_references = references;
            m_externalId = externalId;
        }

        public string Title
        {
            get
            {
                return m_title;
            }
        }

        public string ResourceId
        {
            get
            {
                return m_resourceId;
            }
        }

        public int? GroupId
        {
            get
            {
                return m_groupId;
            }
        }

        public ReadOnlyCollection<string> References
        {
            get
            {
                return m_references;
            }
        }

        public Guid? ExternalId
        {
            get
            {
                return m_externalId;
            }
        }

        /// <summary>
        /// Only Title and ResourceId take part. Items that differ only in group ID, references,
        /// external ID or base metadata such as version count as equivalent. An item that is not a
        /// heading gives false.
        /// </summary>
        protected override bool IsContentEquivalentToCore(SyncItem other)
        {
            var otherTyped = other as DocumentHeadingSyncItem;
            return
                otherTyped != null &&
                otherTyped.Title == this.Title &&
                otherTyped.ResourceId == this.ResourceId;
        }

        private readonly string m_title;

        private readonly string m_resourceId;

        private readonly int? m_groupId;

        private readonly ReadOnlyCollection<string> m_references;

        private readonly Guid? m_externalId;
    }
}
