/*
 * Immutable sync item for a line definition. It adds a required title and type, and optional
 * suggest and complete rules, to the SyncItem metadata. The constructor checks the title, the type
 * and the sync ID kind. Content equivalence compares the title ordinally and passes the three
 * nested objects to Equivalence.AreEquivalent.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices
{
    public sealed class LineDefinitionSyncItem : SyncItem
    {
        public LineDefinitionSyncItem(
            SyncId syncId,
            bool isDeleted,
            long? version,
            int? epoch,
            DateTimeOffset modifiedDate,
            string title,
            LineDefinitionType type,
            LineDefinitionSuggest suggest,
            LineDefinitionComplete complete,
            string extraPropertiesJson
        )
            : base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
        {
            // The title must be non-null and non-empty; unlike the heading item, it has no maximum
            // length.
            if (title == null)
                throw new ArgumentNullException("title");
            if (title.Length == 0)
                throw new ArgumentException("title must not be empty.", "title");

            // The type is required, but suggest and complete are optional and may be stored as
            // null.
            if (type == null)
                throw new ArgumentNullException("type");

            // syncId is non-null here, because the base constructor has already thrown on null.
            if (syncId.Kind != SyncItemKind.LineDefinition)
                throw new ArgumentException("syncId must be a line definition sync ID.", "syncId");

            m_title = title;
            m_type = type;
            m_suggest = suggest;
            m_complete = complete;
        }

        public string Title
        {
            get
            {
                return m_title;
            }
        }

        public LineDefinitionType Type
        {
            get
            {
                return m_type;
            }
        }

        public LineDefinitionSuggest Suggest
        {
            get
            {
                return m_suggest;
            }
        }

        public LineDefinitionComplete Complete
        {
            get
            {
                return m_complete;
            }
        }

        /// <summary>
        /// Deletion flag, version, epoch, modified date and extra JSON take no part, so only the
        /// definition content decides equivalence. A different item type gives false.
        /// </summary>
        protected override bool IsContentEquivalentToCore(SyncItem other)
        {
            var otherTyped = other as LineDefinitionSyncItem;
            return
                otherTyped != null &&
                otherTyped.Title == this.Title &&
                Equivalence.AreEquivalent(otherTyped.Type, this.Type) &&
                Equivalence.AreEquivalent(otherTyped.Suggest, this.Suggest) &&
                Equivalence.AreEquivalent(otherTyped.Complete, this.Complete);
        }

        private readonly string m_title;

        private readonly LineDefinitionType m_type;

        private readonly LineDefinitionSuggest m_suggest;

        private readonly LineDefinitionComplete m_complete;
    }
}
