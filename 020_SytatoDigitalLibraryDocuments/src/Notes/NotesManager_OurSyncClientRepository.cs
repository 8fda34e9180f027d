/*
 * Holds pieces of the notes manager that work against its SQLite store. A sync repository maps
 * note enums to and from the sync contract enums. It works out which server note revisions still
 * need fetching, and it stages fetched revisions as compressed JSON in the DownloadedNotes table
 * until they are read back or cleared. A rename provider rewrites markup style names on stored
 * notes, collects the documents it touched, and then raises sync and document-changed events.
 * SqlQuery pairs SQL text with alternating parameter names and values, and NotesManagerSql holds
 * the schema script and the query builders the rest of the manager uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.VisualMarkup;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Threading;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.NotesDocs.V1;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Mismatch;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	public sealed partial class NotesManager : Sytato.DigitalLibrary.Documents.DocumentKindManager
	{
		private sealed partial class OurSyncClientRepository : ManageableDocumentSyncClientRepository<NotesDocumentSyncItem>, ISyncSupportsExtendedMismatchReporting
		{
			// I don't want the sqlite connector to have to reference the Documents library, so I'm doing 
			//		value conversion here.  Coupling the connector to the types it needs to know about isn't a 
			//		great idea.
			private static NoteMarkupKind ToNoteMarkupKind(NotesItemMarkupKind kind)
			{
				// Each named markup kind maps to the member of the same name; any other value,
				// such as an integer cast to the enum, throws ArgumentException with the value in
				// the message.
				switch (kind)
				{
					case NotesItemMarkupKind.Highlight:
						return NoteMarkupKind.Highlight;
					case NotesItemMarkupKind.Glow:
						return NoteMarkupKind.Glow;
					case NotesItemMarkupKind.Underline:
						return NoteMarkupKind.Underline;
					case NotesItemMarkupKind.DoubleUnderline:
						return NoteMarkupKind.DoubleUnderline;
					case NotesItemMarkupKind.Custom:
						return NoteMarkupKind.Custom;
					case NotesItemMarkupKind.None:
						return NoteMarkupKind.None;
					default:
						throw new ArgumentException(StringUtility.FormatInvariant("Unhandled kind: {0}", kind), "kind");
				}
			}

			/// <summary>
			/// Same one-to-one pattern for note kinds, with None mapped to None rather than
			/// rejected.
			/// </summary>
			private static NotesItemKind ToItemKind(NoteKind kind)
			{
				switch (kind)
				{
					case NoteKind.TextRange:
						return NotesItemKind.TextRange;
					case NoteKind.Headword:
						return NotesItemKind.Headword;
					case NoteKind.Reference:
						return NotesItemKind.Reference;
					case NoteKind.Unattached:
						return NotesItemKind.Unattached;
					case NoteKind.None:
						return NotesItemKind.None;
					default:
						throw new ArgumentException(StringUtility.FormatInvariant("Unhandled kind: {0}", kind), "kind");
				}
			}


			/// <summary>
			/// Only the eight listed indicator kinds are mapped, and any other value throws.
			/// </summary>
			private static NotesItemIndicatorKind ToItemIndicatorKind(NoteIndicatorKind kind)
			{
				switch (kind)
				{
					case NoteIndicatorKind.Box:
						return NotesItemIndicatorKind.Box;
					case NoteIndicatorKind.Circle:
						return NotesItemIndicatorKind.Circle;
					case NoteIndicatorKind.Exclamation:
						return NotesItemIndicatorKind.Exclamation;
					case NoteIndicatorKind.Hidden:
						return NotesItemIndicatorKind.Hidden;
					case NoteIndicatorKind.Question:
						return NotesItemIndicatorKind.Question;
					case NoteIndicatorKind.Star:
						return NotesItemIndicatorKind.Star;
					case NoteIndicatorKind.Triangle:
						return NotesItemIndicatorKind.Triangle;
					case NoteIndicatorKind.X:
						return NotesItemIndicatorKind.X;
					default:
						throw new ArgumentException(StringUtility.FormatInvariant("Unhandled kind: {0}", kind), "kind");
				}
			}

			/// <summary>
			/// Inverse of ToNoteMarkupKind, so a kind converted one way and back returns the value
			/// it started as.
			/// </summary>
			private static NotesItemMarkupKind ToItemMarkupKind(NoteMarkupKind kind)
			{
				switch (kind)
				{
					case NoteMarkupKind.Highlight:
						return NotesItemMarkupKind.Highlight;
					case NoteMarkupKind.Glow:
						return NotesItemMarkupKind.Glow;
					case NoteMarkupKind.Underline:
						return NotesItemMarkupKind.Underline;
					case NoteMarkupKind.DoubleUnderline:
						return NotesItemMarkupKind.DoubleUnderline;
					case NoteMarkupKind.Custom:
						return NotesItemMarkupKind.Custom;
					case NoteMarkupKind.None:
						return NotesItemMarkupKind.None;
					default:
						throw new ArgumentException(StringUtility.FormatInvariant("Unhandled kind: {0}", kind), "kind");
				}
			}

			/// <summary>
			/// Starts from the revisions the server lists for this document and removes those
			/// already stored locally and those already staged. For example, the server lists A, B
			/// and C, the local Notes rows hold A, and DownloadedNotes holds B; the result is {C}.
			/// A null Items list yields an empty set.
			/// </summary>
			private HashSet<NotesItemRevisionId> DetermineNewItemRevisionIds
				(NotesDocumentSyncItem item, IEnumerable<NotesItemRevisionId> downloadedNoteItemRevisionIds)
			{
				// The set is built with the equivalence comparer, so ExceptWith below matches ids
				// by that comparer rather than by reference.
				HashSet<NotesItemRevisionId> serverRevisionIds = new HashSet<NotesItemRevisionId>(NotesItemRevisionId.EquivalenceComparer);

				// Obtain server revisions from the note revision ids
				if (item.Items != null)
					serverRevisionIds.AddRange(item.Items);

				//The local notes document identifier
				long? localRevisionId = Connector.ExecuteScalar<long?>("select Id from NotesDocuments where DocumentId = @DocumentId", "DocumentId", item.Id);

				// With no NotesDocuments row for this DocumentId, no local revisions exist and
				// nothing is subtracted here.
				if (localRevisionId.HasValue)
				{
					//Subtract the Ids in the local table
					serverRevisionIds.ExceptWith(NotesManagerSql.GetNotesItemRevisionIdsForDocument(Connector, localRevisionId.Value).Select(x => x.NotesItemRevisionId));
				}

				// Also drops revisions staged by an earlier, possibly interrupted, download so
				// they are not fetched twice.
				serverRevisionIds.ExceptWith(downloadedNoteItemRevisionIds);

				return serverRevisionIds;
			}

			/// <summary>
			/// Writes all revisions in one transaction on a connection opened here. Because
			/// (SyncId, Revision) is the table's primary key, "insert or replace" overwrites a
			/// revision that is already staged instead of failing.
			/// </summary>
			private void AddDownloadedNoteItemRevisions(IEnumerable<NotesItemRevisionData> notesItemRevisions, IWorkState state)
			{
				using(OpenConnection())
				using (BeginTransaction())
				{
					foreach (var noteItemRevisionData in notesItemRevisions)
					{
						// Insert record
						Connector.ExecuteNonQuery("insert or replace into DownloadedNotes (SyncId, Revision, CompressedJson) values (@SyncId, @Revision, @CompressedJson);",
							"SyncId", noteItemRevisionData.Id,
							"Revision", noteItemRevisionData.Revision,
							"CompressedJson", noteItemRevisionData.ToCompressedJson());
						// Returning here leaves the using blocks before CommitTransaction is
						// reached, so this batch is not committed.
						if (state.Canceled)
							return;
					}
					CommitTransaction();
				}
			}

			/// <summary>
			/// Reads every staged pair, with column 0 as SyncId and column 1 as Revision, both as
			/// Guid. Unlike the add and clear methods, it does not call OpenConnection itself.
			/// </summary>
			private ReadOnlyCollection<NotesItemRevisionId> GetDownloadedNoteItemRevisionIds()
			{
				using (var reader = Connector.ExecuteReader("select SyncId, Revision from DownloadedNotes"))
					return reader.ReadToEnd(
						r => new NotesItemRevisionId
						{
							Id = r.GetValue<Guid>(0),
							Revision = r.GetValue<Guid>(1)
						});
			}

			/// <summary>
			/// Both SyncId and Revision must match. When no row matches, the scalar is null and the
			/// method returns null instead of throwing.
			/// </summary>
			private NotesItemRevisionData GetDownloadedNoteItemRevision(NotesItemRevisionId notesItemRevisionId)
			{
				byte[] queryResult = Connector.ExecuteScalar<byte[]>("select CompressedJson from DownloadedNotes where SyncId = @SyncId and Revision = @Revision", 
					"SyncId", notesItemRevisionId.Id,
					"Revision", notesItemRevisionId.Revision);
				
				// The blob is the one written by ToCompressedJson in
				// AddDownloadedNoteItemRevisions and is read back into the same type.
				return queryResult != null ? queryResult.FromCompressedJson<NotesItemRevisionData>() : null;
			}

			/// <summary>
			/// Empties the staging table in its own transaction. After this,
			/// DetermineNewItemRevisionIds no longer subtracts any staged ids.
			/// </summary>
			private void ClearDownloadedNoteItemRevisions()
			{
				using (OpenConnection())
				using (BeginTransaction())
				{
					Connector.ExecuteNonQuery("delete from DownloadedNotes;");
					CommitTransaction();
				}
			}

		}


			/// <summary>
			/// Applies markup style renames to the notes tables through the base rename provider.
			/// Across all operations it gathers the ids of the documents whose notes changed, and
			/// it reports them once every operation has completed.
			/// </summary>
			private sealed class NotesManagerVisualMarkupRenameProvider : VisualMarkupRenameProvider
			{
				private readonly NotesManager m_manager;
				/// <summary>
				/// Accumulates document ids across every rename operation; a document touched by
				/// several renames appears once.
				/// </summary>
				private readonly HashSet<string> m_affectedDocumentIds;

				internal NotesManagerVisualMarkupRenameProvider(NotesManager manager, Guid operationId)
					: base(operationId)
				{
					m_manager = manager;
					m_affectedDocumentIds = new HashSet<string>();
				}

				/// <summary>
				/// Hands a saved status to the base ResumeOperation so an interrupted rename can
				/// continue from it.
				/// </summary>
				internal void SetResumedOperationStatus(VisualMarkupRenameOperationStatus resumingStatus)
				{
					this.ResumeOperation(resumingStatus);
				}

				/// <summary>
				/// Creates a new connector from the manager's database each time the base class
				/// asks for one.
				/// </summary>
				protected override IConnector GetConnector()
				{
					return m_manager.m_db.CreateConnector();
				}

				/// <summary>
				/// UntilCanceled stops the loop once the work state is canceled, so later
				/// operations are skipped but earlier updates are kept.
				/// </summary>
				protected override void PerformRenameOperationsCore(IConnector conn, ReadOnlyCollection<VisualMarkupRenameOperation> renameOperations, IWorkState state)
				{
					foreach (var renameOperation in renameOperations.UntilCanceled(state))
					{
						// A null new path means the style was removed, so the matching notes get
						// MarkupKind None; otherwise they become Custom with the new name.
						var updatedDocuments = NotesManagerSql.UpdateMarkupStyleNames(conn, renameOperation.OldMarkupStylePath, renameOperation.NewMarkupStylePath,
							renameOperation.NewMarkupStylePath == null ? NoteMarkupKind.None : NoteMarkupKind.Custom);

						m_affectedDocumentIds.AddRange(updatedDocuments);
					}
				}

				protected override void OnRenameOperationsCompleted()
				{
					// Sync is requested first, and then listeners are told which documents
					// changed, using the ids collected above.
					m_manager.RaiseSyncRequested();
					m_manager.RaiseDocumentsChanged(m_affectedDocumentIds);
				}
			}

		/// <summary>
		/// Immutable holder for SQL text and its parameters, built by the NotesManagerSql helpers
		/// and run elsewhere.
		/// </summary>
		private sealed class SqlQuery
		{
			#region Variables

			private readonly string m_strText;
			/// <summary>
			/// Alternates names and values, e.g. ("DocumentId", id, "Title", title). The array
			/// passed in is stored as the same reference.
			/// </summary>
			private readonly object[] m_aobjParameterNamesAndValues;

			#endregion

			#region Constructors

			/// <summary>
			/// The params array lets callers list name/value pairs inline. With no pairs it is an
			/// empty array.
			/// </summary>
			public SqlQuery(string strQueryText, params object[] aobjParameterNamesAndValues)
			{
				m_strText = strQueryText;
				m_aobjParameterNamesAndValues = aobjParameterNamesAndValues;
			}

			#endregion


			#region Properties

			public string Text
			{
				get { return m_strText; }
			}

			public object[] ParameterNamesAndValues
			{
				get { return m_aobjParameterNamesAndValues; }
			}

			#endregion
		}

		private static partial class NotesManagerSql
		{
			/// <summary>
			/// Reads the schema version row that CreateDatabase inserts.
			/// </summary>
			public const string GetInfo = @"select Version from Info";

			public const string CompareStringVersionKey = "CompareStringVersion";

			// This is used to ensure some IDs that were previously incorrect are now correct
			public const string GetMaximumDuplicatedNoteIds = @"
				select group_concat(n.Id), nd.DocumentId
				from Notes n
					inner join NotesDocuments nd on n.NotesDocumentId = nd.Id
				group by n.NotesDocumentId, nd.DocumentId, n.Kind, n.ResourceId, n.SavedTextRange, n.DataTypeName, n.DataTypeReference,
					n.Headword, n.HeadwordLanguage, n.Level, n.IndicatorKind, n.Color, n.MarkupKind, n.MarkupStyleName
				having count(n.Id) > 1";

			/// <summary>
			/// Reads the two compressed blobs of one note by its internal row Id, not by its
			/// SyncId.
			/// </summary>
			public const string GetCompressedUserTitleAndContent = @"select CompressedUserTitle, CompressedContent from Notes where Id = @Id";

			/// <summary>
			/// This data store schema version level. This is incremented every time one of this or SyncManager's connectors changes the schema of the
			/// database in a non-backwards-compatible way.
			/// </summary>
			public const Int32 SchemaVersion = 1033;

			/// <summary>
			/// Builds a fresh store. NotesDocuments holds one row per DocumentId, enforced by a
			/// unique index. Notes rows point to it through NotesDocumentId, but no foreign key is
			/// declared. DownloadedNotes stages sync data keyed by (SyncId, Revision), and
			/// Properties holds unique keys. The final insert writes 1033, the same value as
			/// SchemaVersion, so the two must change together.
			/// </summary>
			public const string CreateDatabase = @"
create table Info (
	Version int not null
);

create table NotesDocuments (
	Id integer primary key autoincrement,
	DocumentId text not null,
	Title text,
	ImportId text,
	CreatedDate text,
	ModifiedDate text,
	SyncRevision integer,
	SyncState int,
	IsDeleted int,
	HasValidSortKeys bool
);

create unique index NotesDocuments_DocumentId on NotesDocuments(DocumentId);

create table Notes (
	Id integer primary key autoincrement,
	NotesDocumentId integer not null,
	Kind int not null,
	ResourceId text,
	SavedTextRange text,
	DataTypeName text,
	DataTypeReference text,
	Headword text,
	HeadwordLanguage text,
	CompressedUserTitle blob,
	CompressedContent blob not null,
	Rank integer not null,
	Level int not null,
	Color int,
	MarkupKind int not null,
	MarkupStyleName text,
	IndicatorKind int not null,
	Created text not null,
	Modified text not null,
	SyncId guid not null,
	Revision guid not null,
	ImportId text,
	IsSubmitted bool not null,
	ReferenceSortKey blob,
	PositionSortKey blob
);

create index Notes_NotesDocumentIdRank on Notes(NotesDocumentId, Rank);
create index Notes_ImportId on Notes(ImportId);
create index Notes_SyncId on Notes(SyncId);
create index Notes_ResourceId on Notes(ResourceId);
create index Notes_DataTypeName on Notes(DataTypeName);
create index Notes_HeadwordLanguage on Notes(HeadwordLanguage);
create index Notes_MarkupStyleName on Notes(MarkupStyleName);
create index Notes_ReferenceSortKey on Notes(NotesDocumentId, ReferenceSortKey);
create index Notes_PositionSortKey on Notes(NotesDocumentId, ResourceId, PositionSortKey);

create table DownloadedNotes (
	SyncId guid not null,
	Revision guid not null,
	CompressedJson blob not null,
	primary key (SyncId, Revision)
);

create table Properties
(
	Key text not null,
	Value text not null
);

create unique index Properties_Key on Properties(Key);

insert into Info (Version) values (1033);
";


			#region Notes

			/// <summary>
			/// Selects the display fields of notes attached to one resource, with SavedTextRange
			/// giving the location.
			/// </summary>
			public static SqlQuery GetTextRangeNotesForResourceId(string strResourceId)
			{
				return new SqlQuery(@"
					select DocumentId, Notes.SyncId, IndicatorKind, Color, MarkupKind, MarkupStyleName,
					SavedTextRange
					from Notes join NotesDocuments on Notes.NotesDocumentId=NotesDocuments.Id
					where ResourceId = @ResourceId", "ResourceId", strResourceId);
			}

			/// <summary>
			/// Same shape as the resource query, but filtered by data type name and returning
			/// DataTypeReference as the location.
			/// </summary>
			public static SqlQuery GetDataTypeNotesForDataType(DataType dataType)
			{
				return new SqlQuery(@"
					select DocumentId, Notes.SyncId, IndicatorKind, Color, MarkupKind, MarkupStyleName,
					DataTypeReference
					from Notes join NotesDocuments on Notes.NotesDocumentId=NotesDocuments.Id
					where DataTypeName = @DataTypeName", "DataTypeName", dataType.Name);
			}

			/// <summary>
			/// Same shape again, filtered by the language's string form and returning Headword.
			/// </summary>
			public static SqlQuery GetHeadwordNotesForHeadwordLanguage(LanguageName languageName)
			{
				return new SqlQuery(@"
					select DocumentId, Notes.SyncId, IndicatorKind, Color, MarkupKind, MarkupStyleName,
					Headword
					from Notes join NotesDocuments on Notes.NotesDocumentId=NotesDocuments.Id
					where HeadwordLanguage = @HeadwordLanguage", "HeadwordLanguage", languageName.ToString());
			}

			/// <summary>
			/// The limit of 1 plus a single Read answers "any note uses this style?" without
			/// counting; only documents with IsDeleted = 0 are considered.
			/// </summary>
			public static bool HasNotesForMarkupStylePath(IConnector connector, string markupStylePath)
			{
				using (var reader = connector.ExecuteReader(@"
					select Notes.Id from Notes join NotesDocuments on Notes.NotesDocumentId=NotesDocuments.Id
					where IsDeleted = 0 and MarkupStyleName = @MarkupStylePath limit 1",
					"MarkupStylePath", markupStylePath))
				{
					// Read returns true when at least one row came back, which is the result.
					return reader.Read();
				}
			}

			/// <summary>
			/// Like the other note queries, but it skips deleted documents and also returns
			/// ResourceId, so callers can locate each text range.
			/// </summary>
			public static SqlQuery GetNotesForMarkupStyleName(string markupStyleName)
			{
				return new SqlQuery(@"
					select DocumentId, Notes.SyncId, IndicatorKind, Color, MarkupKind, MarkupStyleName,
					SavedTextRange, ResourceId
					from Notes join NotesDocuments on Notes.NotesDocumentId=NotesDocuments.Id
					where IsDeleted = 0 and MarkupStyleName = @MarkupStyleName",
					"MarkupStyleName", markupStyleName);
			}

			/// <summary>
			/// Counts the same rows HasNotesForMarkupStylePath tests for; with no match, count
			/// returns 0.
			/// </summary>
			public static long GetNoteCountForMarkupStylePath(IConnector connector, string markupStyleName)
			{
				return connector.ExecuteScalar<long>(@"
					select count(Notes.Id) from Notes join NotesDocuments on Notes.NotesDocumentId=NotesDocuments.Id
					where IsDeleted = 0 and MarkupStyleName = @MarkupStyleName",
					"MarkupStyleName", markupStyleName);
			}

			/// <summary>
			/// Returns an open reader; the caller must dispose it. The command filters by resource
			/// only, so notes in deleted documents are included.
			/// </summary>
			public static IDataReader GetMarkupStylesForResource(IConnector conn, string strResourceId)
			{
				return conn.ExecuteReader(@"select distinct MarkupStyleName from Notes where ResourceId = @ResourceId;",
						"ResourceId", strResourceId);
			}

			/// <summary>
			/// Gathers each distinct ResourceId that has at least one Custom-markup note; a
			/// resource with several such notes appears once.
			/// </summary>
			public static ReadOnlyCollection<string> GetResourcesWithMarkup(IConnector connector)
			{
				List<string> resources = new List<string>();
				using (var reader = connector.ExecuteReader(@"select distinct ResourceId from Notes
					where MarkupKind = @MarkupKind;",
					"MarkupKind", NoteMarkupKind.Custom))
				{
					while (reader.Read())
					{
						resources.Add(reader.GetValue<string>(0));
					}
				}

				return resources.AsReadOnly();
			}

			/// <summary>
			/// Returns an open reader owned by the caller, with one row per note on the resource.
			/// </summary>
			public static IDataReader GetMarkupForResource(IConnector conn, string strResourceId)
			{
				return conn.ExecuteReader(@"select SavedTextRange, MarkupStyleName from Notes
					where ResourceId = @ResourceId;",
					"ResourceId", strResourceId);
			}

			/// <summary>
			/// Looks a note up by its sync Guid and returns the owning DocumentId along with the
			/// compressed content.
			/// </summary>
			public static SqlQuery GetNoteContentById(Guid syncId)
			{
				return new SqlQuery(@"select DocumentId, CompressedContent from Notes join NotesDocuments on Notes.NotesDocumentId=NotesDocuments.Id where Notes.SyncId = @SyncId", "SyncId", syncId);
			}

			/// <summary>
			/// Yields null when no NotesDocuments row exists for the DocumentId.
			/// </summary>
			public static Nullable<long> GetNotesDocumentIdFromDocumentId(IConnector conn, string strDocumentId)
			{
				return conn.ExecuteScalar<Nullable<long>>(@"select Id from NotesDocuments where DocumentId = @DocumentId", "DocumentId", strDocumentId);
			}

			/// <summary>
			/// Matches on the Guid's string form, since ImportId is a text column.
			/// </summary>
			public static SqlQuery GetNoteIdFromImportId(string strDocumentId, Guid guidImportId)
			{
				return new SqlQuery(@"select Id, Modified from Notes where ImportId = @ImportId", "ImportId", guidImportId.ToString(), "DocumentId", strDocumentId);
			}

			/// <summary>
			/// Maps a note's SyncId to its internal row Id, or null when no note has that SyncId.
			/// </summary>
			public static Nullable<long> GetInternalNoteId(IConnector conn, Guid noteId)
			{
				return conn.ExecuteScalar<Nullable<long>>("select Id from Notes where SyncId = @SyncId", "SyncId", noteId);
			}

			/// <summary>
			/// Inserts a minimal row that satisfies every not-null column: empty blobs, zero kinds
			/// and rank, empty dates and an empty revision Guid. last_insert_rowid in the same
			/// batch returns the new Id.
			/// </summary>
			public static long CreateNotePlaceholder(IConnector conn, long internalDocumentId, Guid noteId)
			{
				return conn.ExecuteScalar<long>(@"
					insert into Notes (NotesDocumentId, Kind, CompressedUserTitle, CompressedContent, Rank, Level, IndicatorKind, MarkupKind, Created, Modified, SyncId, Revision, IsSubmitted)
					values (@NotesDocumentId, 0, X'', X'', 0, 0, 0, 0, '', '', @SyncId, @Revision, 0); select last_insert_rowid();",
					"NotesDocumentId", internalDocumentId, "SyncId", noteId, "Revision", Guid.Empty);
			}

			#endregion

			#region NotesDocuments

			/// <summary>
			/// New documents start as Modified so sync picks them up, not deleted and with valid
			/// sort keys. The command returns the new row Id.
			/// </summary>
			public static SqlQuery CreateNotesDocumentForDocumentId(string strDocumentId, string strTitle)
			{
				// Captured once so CreatedDate and ModifiedDate hold the same timestamp.
				DateTimeOffset date = DateTimeOffset.Now;
				return new SqlQuery(@"insert into NotesDocuments (DocumentId, Title, CreatedDate, ModifiedDate, SyncState, IsDeleted, HasValidSortKeys) values (@DocumentId, @Title, @CreatedDate, @ModifiedDate, @SyncState, 0, 1); select last_insert_rowid();",
					"DocumentId", strDocumentId, "Title", strTitle, "CreatedDate", date.ToIso8601(), "ModifiedDate", date.ToIso8601(),
					"SyncState", SyncClientItemState.Modified);
			}

			/// <summary>
			/// Looks the row up by its public DocumentId, marks it Modified and stamps the current
			/// time.
			/// </summary>
			public static SqlQuery SetNotesDocumentSyncRequested(string documentId)
			{
				return new SqlQuery("update NotesDocuments set SyncState = @SyncState, ModifiedDate = @ModifiedDate where DocumentId = @DocumentId",
					"DocumentId", documentId,
					"SyncState", SyncClientItemState.Modified,
					"ModifiedDate", DateTimeOffset.Now.ToIso8601());
			}

			/// <summary>
			/// Same update as the overload above, but keyed by the internal NotesDocuments.Id.
			/// </summary>
			public static SqlQuery SetNotesDocumentSyncRequested(long nNotesDocumentId)
			{
				return new SqlQuery("update NotesDocuments set SyncState = @SyncState, ModifiedDate = @ModifiedDate where Id = @NotesDocumentId",
					"NotesDocumentId", nNotesDocumentId,
					"SyncState", SyncClientItemState.Modified,
					"ModifiedDate", DateTimeOffset.Now.ToIso8601());
			}

			/// <summary>
			/// A soft delete: the row stays with IsDeleted = 1 and is marked Modified so the
			/// deletion is sent by sync.
			/// </summary>
			public static SqlQuery SetNotesDocumentIsDeleted(long nNotesDocumentId)
			{
				return new SqlQuery(@"update NotesDocuments set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate where Id = @NotesDocumentId",
					"NotesDocumentId", nNotesDocumentId,
					"SyncState", SyncClientItemState.Modified,
					"ModifiedDate", DateTimeOffset.Now.ToIso8601());
			}


			/// <summary>
			/// SyncRevision is nullable, so the result is null both when the row is missing and
			/// when no revision has been recorded.
			/// </summary>
			public static Nullable<long> GetNotesDocumentRevisionNumber(IConnector conn, long notesDocumentId)
			{
				return conn.ExecuteScalar<Nullable<long>>(@"select SyncRevision from NotesDocuments where Id = @NotesDocumentId", "NotesDocumentId", notesDocumentId);
			}

			#endregion

			#region Notes

			/// <summary>
			/// Returns every stored column of a document's notes, ordered by Rank, with Created
			/// breaking ties between equal ranks.
			/// </summary>
			public static SqlQuery GetNotesForNotesDocument(long nNotesDocumentId)
			{
				return new SqlQuery(@"select Id, SyncId, Kind, ResourceId, SavedTextRange, DataTypeName, DataTypeReference, Headword, HeadwordLanguage, CompressedUserTitle, CompressedContent, Rank, " +
				  @"Level, IndicatorKind, Color, MarkupKind, MarkupStyleName, Created, Modified, ImportId from Notes where NotesDocumentId = @NotesDocumentId order by Rank, Created", "NotesDocumentId", nNotesDocumentId);
			}

			#endregion
		}
	}
}
