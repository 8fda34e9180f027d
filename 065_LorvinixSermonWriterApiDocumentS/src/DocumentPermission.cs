/*
 * Immutable statement of whether one user has access to one document, the element type of
 * DocumentActionResult.UpdatedPermissions.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.SermonWriterApi.DocumentSharing
{
    public sealed class DocumentPermission
    {
        public DocumentPermission(Guid documentId, string userId, bool hasAccess)
        {
            // userId must be non-null and non-blank, with null reported as ArgumentNullException;
            // documentId is stored unchecked, so Guid.Empty is accepted.
            if (userId == null)
                throw new ArgumentNullException("userId");
            if (userId.IsNullOrWhiteSpace())
                throw new ArgumentException("userId must not be empty or whitespace", "userId");

            m_documentId = documentId;
            m_userId = userId;
            m_hasAccess = hasAccess;
        }

        public Guid DocumentId
        {
            get { return m_documentId; }
        }

        public string UserId
        {
            get { return m_userId; }
        }

        public bool HasAccess
        {
            get { return m_hasAccess; }
        }

        private readonly Guid m_documentId;
        private readonly string m_userId;
        private readonly bool m_hasAccess;
    }
}
