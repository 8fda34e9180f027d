/*
 * Immutable result of a document action, holding the documents and the permissions it changed as
 * read-only collections built once in the constructor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Lorvinix.SermonWriterApi.DocumentSharing
{
    public sealed class DocumentActionResult
    {
        public DocumentActionResult(IEnumerable<Document> updatedDocuments, IEnumerable<DocumentPermission> updatedPermissions)
        {
            // Each argument goes through EmptyIfNull before conversion, so unlike the other
            // constructors here this one has no null check and no throw of its own.
            m_updatedDocuments = updatedDocuments.EmptyIfNull().ToReadOnlyCollection();
            m_updatedPermissions = updatedPermissions.EmptyIfNull().ToReadOnlyCollection();
        }

        public ReadOnlyCollection<Document> UpdatedDocuments
        {
            get { return m_updatedDocuments; }
        }

        public ReadOnlyCollection<DocumentPermission> UpdatedPermissions
        {
            get { return m_updatedPermissions; }
        }

        private readonly ReadOnlyCollection<Document> m_updatedDocuments;
        private readonly ReadOnlyCollection<DocumentPermission> m_updatedPermissions;
    }
}
