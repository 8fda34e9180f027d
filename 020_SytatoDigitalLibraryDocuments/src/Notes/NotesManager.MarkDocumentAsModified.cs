 
/*
 * Marks a notes document as sync-requested. Both overloads build the statement from
 * NotesManagerSql.SetNotesDocumentSyncRequested and execute it on the caller's connector.
 */
using Sytato.DigitalLibrary;
using Sytato.Utility.Data;
using Lorvinix.Documents.Contracts;
using Lorvinix.InterlinearDocumentServices;
using Lorvinix.InterlinearDocumentServices.Client;
using Lorvinix.UserEvents.Manager;
 
namespace Sytato.DigitalLibrary.Documents.Notes
{
	public sealed partial class NotesManager : DocumentKindManager
	{
        private static void MarkDocumentAsModified(IConnector conn, string documentId)
        {
            // Any result of ExecuteNonQuery is ignored, so nothing here reports whether a row
            // matched the id.
            NotesManager.SqlQuery sqlQuery = NotesManagerSql.SetNotesDocumentSyncRequested(documentId);
            conn.ExecuteNonQuery(sqlQuery.Text, sqlQuery.ParameterNamesAndValues);
        }

        /// <summary>
        /// Does the same for a numeric id, using the long overload of the query builder.
        /// </summary>
        private static void MarkDocumentAsModified(IConnector conn, long documentId)
        {
            NotesManager.SqlQuery sqlQuery = NotesManagerSql.SetNotesDocumentSyncRequested(documentId);
            conn.ExecuteNonQuery(sqlQuery.Text, sqlQuery.ParameterNamesAndValues);
        }
    }
}
