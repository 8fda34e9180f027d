using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.DigitalLibrary.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Sytato.Utility.Net;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;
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
		/// The sync client of the notes documents over this schema's repository (<see cref="OurSyncClientRepository"/>: the
		/// documents' SyncRevision/SyncState, their notes as item revisions at NotesSyncUri), at NotesSyncUri's docs/sync.
		/// </summary>
		SyncClient CreateNotesDocumentSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			var repository = new OurSyncClientRepository(this, requestSettings);
			var service = new JsonSyncService<NotesDocsContracts.NotesDocumentSyncItem>(serviceEndpointProvider.GetUri("NotesSyncUri", "docs/sync"), repository.ClientId, requestSettings) { CompressesRequestContent = true };
			return new NoteSyncClient(repository, service, userEventManager);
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
			/// Makes the notes of a document the revisions the server lists for it, in its order: a note whose revision
			/// was downloaded (DownloadedNotes) is written from it (a new one into a placeholder row), the others keep
			/// theirs; submitted notes the server no longer lists are removed.
			/// </summary>
			private void UpdateReferencedNotesItemRevisions(string documentId, IEnumerable<NotesDocsContracts.NotesItemRevisionId> items)
			{
				long? notesDocumentId = NotesManagerSql.GetNotesDocumentIdFromDocumentId(Connector, documentId);
				if (items == null || notesDocumentId == null)
					return;

				var listed = new HashSet<Guid>();
				long rank = 0;
				foreach (var item in items)
				{
					listed.Add(item.Id);
					rank += DefaultRankGap;
					NotesDocsContracts.NotesItemRevisionData data = GetDownloadedNoteItemRevision(item);
					if (data == null)
					{
						Connector.ExecuteNonQuery("update Notes set Rank = @Rank where SyncId = @SyncId and NotesDocumentId = @NotesDocumentId",
							"Rank", rank, "SyncId", item.Id, "NotesDocumentId", notesDocumentId.Value);
						continue;
					}

					long noteId = NotesManagerSql.GetInternalNoteId(Connector, item.Id) ?? NotesManagerSql.CreateNotePlaceholder(Connector, notesDocumentId.Value, item.Id);
					NoteKind kind = ToNoteKind(data.Kind);
					var noteData = new NoteData { ResourceId = data.ResourceId, SavedTextRange = data.TextRange, DataTypeName = data.DataTypeName,
						DataTypeReference = data.DataTypeReference, Headword = data.Headword, HeadwordLanguage = data.HeadwordLanguage };
					RichTextContainer userTitle = DigitalLibraryRichText.CreateContainer();
					userTitle.CompressedXml = (data.UserTitle ?? "").Compress();
					RichTextContainer content = DigitalLibraryRichText.CreateContainer();
					content.CompressedXml = (data.Content ?? "").Compress();
					NotesManagerSql.UpdateNote(Connector, noteId, notesDocumentId.Value, kind, noteData, m_manager.CreateNoteSortKeys(kind, noteData), userTitle, content,
						rank, data.Level, ToNoteIndicatorKind(data.IndicatorKind), ToNoteColor(data.Color), ToNoteMarkupKind(data.MarkupKind), data.MarkupStyleName,
						data.CreatedDate, data.ModifiedDate, data.ImportId, data.Revision, true);
				}

				foreach (var local in NotesManagerSql.GetNotesItemRevisionIdsForDocument(Connector, notesDocumentId.Value).Where(x => !listed.Contains(x.NotesItemRevisionId.Id)))
				{
					Connector.ExecuteNonQuery("delete from Notes where SyncId = @SyncId and NotesDocumentId = @NotesDocumentId and IsSubmitted = 1",
						"SyncId", local.NotesItemRevisionId.Id, "NotesDocumentId", notesDocumentId.Value);
				}
			}
		}
	}
}
