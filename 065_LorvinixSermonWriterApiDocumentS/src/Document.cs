/*
 * Immutable snapshot of one document's state: its identity, title, creator, revision, last
 * modification, deletion flag and an optional Collaboration. The constructor runs every check
 * before any field is set, so a failed check throws before any field is assigned. The Guid, the
 * DateTimeOffset and the deleted flag are stored without checks.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.SermonWriterApi.DocumentSharing
{
    public sealed class Document
    {
        public Document(Guid id, string title, string creatorId, long revisionNumber, DateTimeOffset modifiedDate, string modifiedByUserId, bool isDeleted, Collaboration collaboration = null)
        {
            // Null is tested before whitespace, so a null value raises ArgumentNullException while
            // an empty or blank one raises ArgumentException.
            if (creatorId == null)
                throw new ArgumentNullException("creatorId");
            if (creatorId.IsNullOrWhiteSpace())
                throw new ArgumentException("creatorId must not be empty or whitespace", "creatorId");
            // Unlike the ids, an empty or blank title passes; only null is rejected.
            if (title == null)
                throw new ArgumentNullException("title");
            // Revision numbers must be at least 1, so 0 or any negative value throws.
            if (revisionNumber <= 0)
                throw new ArgumentException("revisionNumber must be greater than zero", "revisionNumber");
            if (modifiedByUserId == null)
                throw new ArgumentNullException("modifiedByUserId");
            if (modifiedByUserId.IsNullOrWhiteSpace())
                throw new ArgumentException("modifiedByUserId must not be empty or whitespace", "modifiedByUserId");

            m_id = id;
            m_title = title;
            m_creatorId = creatorId;
            m_revisionNumber = revisionNumber;
            m_modifiedDate = modifiedDate;
            m_modifiedByUserId = modifiedByUserId;
            m_isDeleted = isDeleted;
            // Null is allowed here and is the parameter's default, so Collaboration may be null.
            m_collaboration = collaboration;
        }

        public Guid Id
        {
            get { return m_id; }
        }

        public string Title
        {
            get { return m_title; }
        }

        public string CreatorId
        {
            get { return m_creatorId; }
        }

        public long RevisionNumber
        {
            get { return m_revisionNumber; }
        }

        public DateTimeOffset ModifiedDate
        {
            get { return m_modifiedDate; }
        }

        public string ModifiedByUserId
        {
            get { return m_modifiedByUserId; }
        }

        public bool IsDeleted
        {
            get { return m_isDeleted; }
        }

        public Collaboration Collaboration
        {
            get { return m_collaboration; }
        }

        private readonly Guid m_id;
        private readonly string m_creatorId;
        private readonly long m_revisionNumber;
        private readonly DateTimeOffset m_modifiedDate;
        private readonly bool m_isDeleted;
        private readonly string m_title;
        private readonly string m_modifiedByUserId;
        private readonly Collaboration m_collaboration;
    }
}
