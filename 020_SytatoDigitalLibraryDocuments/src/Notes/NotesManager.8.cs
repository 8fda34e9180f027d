using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using NotesDocsContracts = Lorvinix.Documents.Contracts.NotesDocs.V1;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	public sealed partial class NotesManager : DocumentKindManager
	{
		static NotesManager()
		{
			// The gap the notes service leaves between neighbouring ranks.
			DefaultRankGap = 1000000;
			Log = LogManager.GetLogger("NotesManager");
			// Bible references sort (and compare) converted to the default Bible data type.
			s_commonBibleDataTypes = new[] { CommonBibleDataTypes.Bible }.ToReadOnlyCollection();
		}

		/// <summary>
		/// The document of a row of NotesDocuments (what the sync repository loads a notes document from).
		/// </summary>
		internal DocumentInfo GetDocumentInfo(IConnector conn, long notesDocumentId)
		{
			string documentId = conn.ExecuteScalar<string>("select DocumentId from NotesDocuments where Id = @Id", "Id", notesDocumentId);
			return documentId == null ? null : m_documentManager.GetDocumentInfo(documentId);
		}

		/// <summary>
		/// Loads the notes of a notes document into it.
		/// </summary>
		internal void AddItems(IConnector conn, NotesDocument document)
		{
			document.InternalLoad(WorkState.None);
		}

		/// <summary>
		/// The note of a row of Notes, from its (loaded) document.
		/// </summary>
		internal Note LoadNote(IConnector conn, long noteId, object document)
		{
			return ((NotesDocument) document).Notes.FirstOrDefault(x => x.NoteId == noteId);
		}

		private sealed partial class OurSyncClientRepository
		{
			/// <summary>
			/// Keeps the revisions the server gave the notes of a document.
			/// </summary>
			private void UpdateReferencedNotesItemRevisions(string documentId, IEnumerable<NotesDocsContracts.NotesItemRevisionId> items)
			{
				if (items == null)
					return;

				foreach (var item in items)
				{
					Connector.ExecuteNonQuery("update Notes set Revision = @Revision where SyncId = @SyncId and NotesDocumentId = (select Id from NotesDocuments where DocumentId = @DocumentId)",
						"Revision", item.Revision, "SyncId", item.Id, "DocumentId", documentId);
				}
			}
		}
	}
}
