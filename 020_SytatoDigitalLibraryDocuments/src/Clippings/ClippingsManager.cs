/*
 * Stores clippings documents and their individual clippings in a per-kind SQLite database and
 * keeps them in step with a web sync service. ClippingsManager opens that database through the
 * document manager's connector provider factory and creates the schema on first use. It also
 * listens to document manager events, so that deleting a clippings document marks its row deleted
 * and requests a sync. Editors call LoadDocument to get a revision token and the clippings ordered
 * by rank, then write changes through a DocumentSaver that holds one transaction until Commit. The
 * nested repository maps ClippingsDocuments rows to sync items, uploads unsubmitted clipping
 * revisions in batches before the items are submitted, stages downloaded revisions in
 * DownloadedClippings before integration, and reports integrated changes back to the document
 * manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;

using Lorvinix.Documents.Contracts;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.Client.Utility;
using Lorvinix.Sync.Server;
using Lorvinix.Sync.WebService;

using Sytato.DataTypes;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Lorvinix.Documents.Contracts.ClippingsDocs;

namespace Sytato.DigitalLibrary.Documents.Clippings {
	/// <summary>
	/// Manages all access to Clippings Documents.
	/// </summary>
	public sealed partial class ClippingsManager : DocumentKindManager {
		public static readonly long DefaultRankGap = 1000000000;
		static readonly Logger Log = LogManager.GetLogger("ClippingsManager");
		/// <summary>
		/// Lock shared by GuardAgainstDisposal and OnDocumentManagerDisposing, so a guarded action
		/// and the nulling of m_documentManager can never interleave.
		/// </summary>
		readonly object m_isDocumentManagerDisposingLock;
		/// <summary>
		/// Becomes null when the document manager raises Disposing or when this manager is
		/// disposed. Code reached from sync callbacks touches it only inside GuardAgainstDisposal.
		/// </summary>
		DocumentManager m_documentManager;
		/// <summary>
		/// Hands out revision tokens keyed by clippings item id. Sync resets the tokens of changed
		/// items and updates them with server-assigned revision numbers, and DocumentSaver.Commit
		/// writes the token's revision number back to the document row.
		/// </summary>
		readonly SyncRevisionTokenSource m_tokenSource;
		/// <summary>
		/// Connector provider for the clippings database file, released in Dispose; every connector
		/// in this class and in the repository comes from it.
		/// </summary>
		IConnectorProvider m_database;
		/// <summary>
		/// True only while DeleteDocument calls into the document manager, so OnDocumentChanged
		/// ignores the Deleted notification that this class itself caused.
		/// </summary>
		readonly Scoped<bool> m_deletingDocument;
		/// <summary>
		/// Set once the document manager starts disposing, or when subscribing shows it was already
		/// disposed. GuardAgainstDisposal reads it once without the lock as a fast path and again
		/// under the lock.
		/// </summary>
		bool m_isDocumentManagerDisposing;

		public ClippingsManager(DocumentManager documentManager) {
			m_isDocumentManagerDisposingLock = new object();
			m_documentManager = documentManager;
			m_deletingDocument = new Scoped<bool>();
			m_tokenSource = new SyncRevisionTokenSource();

			// The database file path is "<kind>/<kind>.db" relative to the factory's base path;
			// for a kind named K that is K/K.db. fullName is used only when naming a backup before
			// an upgrade.
			var kind = ClippingsDocument.DocumentKind.Name;
			var filePath = Path.Combine(kind, kind + ".db");
			string fullName = Path.Combine(documentManager.ConnectorProviderFactory.BasePath, filePath);
			// The upgrade callback reads Version from Info, treating a null as 0, and targets
			// version 1009. Before upgrading, it backs up the file under a name built from the
			// current version formatted with the invariant culture. The second callback builds a
			// new database, and IsDatabaseCorrupt lets the provider recognise a damaged file.
			m_database = documentManager.ConnectorProviderFactory
					.GetProviderForPath(filePath, SQLiteUtility.CreateDefaultConnection, conn => {
				return LocalFileDatabaseUtility.UpgradeDatabase(conn, 1009,
						c => c.ExecuteScalar<int?>("select Version from Info").GetValueOrDefault(),
						UpgradeDatabase, version => LocalFileDatabaseUtility.BackUpDatabaseFile(fullName,
								version.ToString(Culture.Invariant.FormatCultureInfo)));
			}, conn => {
				// One ClippingsDocuments row per document, with a unique DocumentId. Clippings
				// rows point back to it through DocumentRowId. DownloadedClippings stages server
				// revisions keyed by item id and revision. Info records schema version 1009, the
				// same number the upgrade callback targets, so a fresh file needs no upgrade.
				conn.ExecuteNonQuery(@"
			create table ClippingsDocuments(
				RowId integer primary key autoincrement,
				DocumentId guid not null,
				IsDeleted bool not null default 0,
				SyncRevision integer,
				ModifiedDate text,
				Title text not null,
				DataRefs blob not null,
				SyncState int not null);

			create unique index ClippingsDocuments_DocumentId on ClippingsDocuments(DocumentId);

			create table Clippings(
				RowId integer primary key autoincrement,
				ItemId guid not null,
				Revision guid not null,
				DocumentRowId integer not null,
				ResourceId text not null,
				StartPosition text not null,
				EndPosition text not null,
				CreatedDate text not null,
				Title blob not null,
				Content blob not null,
				Notes blob,
				Tags text,
				Rank integer,
				IsSubmitted bool not null default 0);

			create table DownloadedClippings (
				ItemId guid not null,
				Revision guid not null,
				CompressedJson blob not null,
				primary key (ItemId, Revision)
			);

			create index Clippings_ItemId on Clippings(ItemId);
			create index Clippings_DocumentRowId on Clippings(DocumentRowId);

			create table Info (
				Version int not null);

			insert into Info (Version) values (@Version);", "Version", 1009);

				// Bookkeeping tables that the shared SQLite sync repository utilities use,
				// including the items-to-patch table read by ReadItemToPatch and cleared by
				// ResetAllItemsForNewServer.
				SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
				SqliteSyncClientRepositoryUtility.CreateSyncItemsToPatchTable(conn);
			}, SQLiteUtility.IsDatabaseCorrupt);

			try {
				// Both handlers are detached again in Dispose, but only through
				// GuardAgainstDisposal, because OnDocumentManagerDisposing may already have
				// dropped the reference.
				m_documentManager.Disposing += OnDocumentManagerDisposing;
				m_documentManager.DocumentChanged += OnDocumentChanged;
			} catch (ObjectDisposedException) {
				// the document manager was disposed already. We could verify every operation, but this is cleaner.
				m_isDocumentManagerDisposing = true;
			}
		}

		/// <summary>
		/// Releases the database first, then detaches the handlers only if the document manager has
		/// not begun disposing. base.Dispose runs in finally, so it still runs if detaching throws.
		/// </summary>
		protected override void Dispose(bool bDisposing) {
			try {
				if (bDisposing) {
					DisposableUtility.Dispose(ref m_database);
					// Without this guard, m_documentManager could be null here after
					// OnDocumentManagerDisposing ran, and dereferencing it would throw.
					GuardAgainstDisposal(() => {
						m_documentManager.DocumentChanged -= OnDocumentChanged;
						m_documentManager.Disposing -= OnDocumentManagerDisposing;
					});
					m_documentManager = null;
				}
			} finally {
				base.Dispose(bDisposing);
			}
		}

		/// <summary>
		/// Yields exactly one SyncClient, backed by OurSyncClientRepository and a compressing JSON
		/// sync service. The 15-minute timeout is set on the value returned by Clone, not on the
		/// settings the caller passed in.
		/// </summary>
		public override IEnumerable<SyncClient> CreateSyncClients(WebServiceRequestSettings requestSettings,
				Lorvinix.UserEvents.Manager.UserEventManager userEventManager,
				IServiceEndpointProvider serviceEndpointProvider) {
			requestSettings = requestSettings.Clone();
			requestSettings.DefaultTimeout = TimeSpan.FromMinutes(15);

			ISyncClientRepository repository = new OurSyncClientRepository(this, serviceEndpointProvider, requestSettings);
			// The endpoint is looked up under the key ClippingsSyncUri, with "docs/sync" as the
			// second argument. JSON is indented only when the host name starts with "internal.".
			var syncUri = serviceEndpointProvider.GetUri("ClippingsSyncUri", "docs/sync");
			var service = new JsonSyncService<ClippingsSyncItem>(syncUri, repository.ClientId, requestSettings, null) {
				CompressesRequestContent = true,
				IndentsJson = syncUri.Host.StartsWith("internal.", StringComparison.Ordinal),
			};

			yield return new SyncClient(repository, service, new SyncClientSettings {
				UserEventManager = userEventManager,
				UserEventName = "Clippings",
			});
		}

		public override Document CreateDocument(DocumentInfo info) {
			return new ClippingsDocument(info);
		}

		/// <summary>
		/// Returns null both when no row has this RowId and when SyncRevision was never set. Rows
		/// inserted by CreateClippingsDocumentForDocumentId leave SyncRevision unset.
		/// </summary>
		public static long? GetClippingsDocumentRevisionNumber(IConnector conn, long rowId) {
			return conn.ExecuteScalar<long?>("select SyncRevision from ClippingsDocuments where RowId = @RowId", "RowId", rowId);
		}

		/// <summary>
		/// Runs in one transaction. It finds or creates the document row, reads its revision, takes
		/// a token keyed by the sync item id, and reads the clippings in Rank then CreatedDate
		/// order. A newly created row is marked Modified so it will be submitted. recordId is the
		/// ClippingsDocuments RowId that StartSaveDocument later needs.
		/// </summary>
		internal SyncRevisionToken LoadDocument(string documentId, string title, ReadOnlyCollection<DataTypeReference> dataReferences, out long recordId, out List<Clipping> clippings) {
			VerifyNotDisposed();
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction()) {
				var id = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
				recordId = GetClippingsDocumentRowIdFromDocumentId(conn, id) ??
						CreateClippingsDocumentForDocumentId(conn, id, title, dataReferences, SyncClientItemState.Modified);
				var revisionNumber = GetClippingsDocumentRevisionNumber(conn, recordId);
				var token = m_tokenSource.GetToken(ClippingsSyncItem.ConvertIdToString(id), revisionNumber);
				clippings = GetClippingsForDocumentId(conn, recordId).ToList();

				// Committing is required even for a pure read, because a row created just above
				// would otherwise not persist.
				conn.CommitTransaction();
				return token;
			}
		}

		/// <summary>
		/// The caller owns the returned saver and must dispose it. Its changes are committed only
		/// if Commit is called before Dispose.
		/// </summary>
		internal DocumentSaver StartSaveDocument(SyncRevisionToken token, long recordId, string title, ReadOnlyCollection<DataTypeReference> dataReferences) {
			return new DocumentSaver(this, token, recordId, title, dataReferences);
		}

		/// <summary>
		/// Holds one connector and one transaction for its whole life. Every clipping change and
		/// the final document row update go through m_connector, so Commit applies them together;
		/// Dispose only releases the transaction and the connector.
		/// </summary>
		internal sealed class DocumentSaver : IDisposable {
			private readonly ClippingsManager m_clippingsManager;
			private readonly string m_title;
			private readonly SyncRevisionToken m_token;
			private readonly long m_recordId;
			private readonly ReadOnlyCollection<DataTypeReference> m_dataReferences;
			private IConnector m_connector;
			private IDisposable m_transaction;

			public DocumentSaver(ClippingsManager clippingsManager, SyncRevisionToken token,
					long recordId, string title, ReadOnlyCollection<DataTypeReference> dataReferences) {
				clippingsManager.VerifyNotDisposed();
				m_clippingsManager = clippingsManager;
				m_token = token;
				m_recordId = recordId;
				m_title = title;
				m_connector = clippingsManager.m_database.CreateConnector();
				m_transaction = m_connector.BeginTransaction();
				m_dataReferences = dataReferences;
			}

			/// <summary>
			/// ClippingId is the Clippings RowId, as read by GetClippingsForDocumentId, so this
			/// removes exactly that row.
			/// </summary>
			internal void DeleteClipping(Clipping clippingDeleted) {
				m_connector.ExecuteNonQuery("delete from clippings where RowId = @RowId", "RowId", +clippingDeleted.ClippingId);
			}

			/// <summary>
			/// Inserts with a fresh revision. The returned RowId is the new ClippingId the caller
			/// should keep for later updates and deletes.
			/// </summary>
			internal long AddClipping(Clipping clipping, long rank) {
				return ClippingsManager.AddClipping(m_connector, m_recordId, clipping, rank);
			}

			/// <summary>
			/// The update matches both RowId and ItemId and gives the row a new Revision with
			/// IsSubmitted false, so the revision will be uploaded again. If no row matches, for
			/// example because sync's DeleteItem removed it, the clipping is inserted again under
			/// the same SyncId, and the new RowId is returned.
			/// </summary>
			internal long UpdateOrResurrectClipping(Clipping clipping, long rank) {
				long clippingRecordId = clipping.ClippingId;

				if(!UpdateClipping(m_connector, clipping, rank, false))
					clippingRecordId = ClippingsManager.AddClipping(m_connector, m_recordId, clipping, rank);

				return clippingRecordId;
			}

			/// <summary>
			/// Only Rank changes here, so Revision and IsSubmitted stay as they were and nothing is
			/// queued for upload. If the RowId no longer exists, the clipping falls back to a full
			/// insert, which creates a fresh revision.
			/// </summary>
			internal long UpdateClippingRankOrResurrectClipping(Clipping clipping, long rank) {
				return UpdateClippingRank(m_connector, clipping.ClippingId, rank)
						? clipping.ClippingId : ClippingsManager.AddClipping(m_connector, m_recordId, clipping, rank);
			}

			/// <summary>
			/// Updates the document row found through the token's item id. SyncState becomes
			/// Modified and SyncRevision becomes the token's revision number. After the commit,
			/// SyncRequested fires, and each repository turns that into RaiseItemModified.
			/// </summary>
			public void Commit() {
				m_connector.ExecuteNonQuery(
						"update ClippingsDocuments set Title = @Title, ModifiedDate = @ModifiedDate, SyncState = @SyncState, SyncRevision = @SyncRevision, DataRefs = @DataRefs where DocumentId = @DocumentId",
						"Title", m_title, "DataRefs", m_dataReferences.Select(x => x.SaveToString()).ToReadOnlyCollection().ToCompressedJson(),
						"ModifiedDate", DateTimeOffset.Now.ToIso8601(), "SyncState", SyncClientItemState.Modified, "SyncRevision", m_token.RevisionNumber,
						"DocumentId", ClippingsSyncItem.ConvertIdToGuid(m_token.ItemId));
				m_connector.CommitTransaction();

				m_clippingsManager.RaiseSyncRequested();
			}

			public void Dispose() {
				// The transaction is released before the connector it runs on.
				DisposableUtility.Dispose(ref m_transaction);
				DisposableUtility.Dispose(ref m_connector);
			}
		}

		/// <summary>
		/// RowId is the primary key, so the result is true for exactly one updated row and false
		/// when the row is gone.
		/// </summary>
		static bool UpdateClippingRank(IConnector conn, long clippingId, long rank) {
			return conn.ExecuteNonQuery("update Clippings set Rank=@Rank where RowId=@RowId", "RowId", clippingId, "Rank", rank) == 1;
		}

		/// <summary>
		/// Title, Content and Notes are stored as compressed rich-text XML, and a null Notes stays
		/// null. An empty EndPosition becomes null, mirroring AddClipping, which stores a null as
		/// an empty string. Tags are split on ';'.
		/// </summary>
		static IEnumerable<Clipping> GetClippingsForDocumentId(IConnector conn, long documentRowId) {
			using(var reader = conn.ExecuteReader(@"select
					RowId, ItemId, ResourceId, StartPosition, EndPosition, CreatedDate, Title, Content, Notes, Tags, Rank
				from Clippings where DocumentRowId = @DocumentRowId order by Rank, CreatedDate", "DocumentRowId", documentRowId)) {
				return reader.ReadToEnd(r => {
					var clippingId = r.GetValue<long>(0);
					var itemId = r.GetValue<Guid>(1);
					var resourceId = r.GetValue<string>(2);
					var startPosition = r.GetValue<string>(3);
					var endPosition = r.GetValue<string>(4);
					var createdDate = r.GetValue<string>(5);
					var title = r.GetValue<byte[]>(6);
					var content = r.GetValue<byte[]>(7);
					var notes = r.GetValue<byte[]>(8);
					var tags = r.GetValue<string>(9);
					var rank = r.GetValue<long>(10);
					return new Clipping(resourceId, DigitalLibraryRichText.Serializer.ReadRichTextFromXml(title.Decompress()),
						createdDate.ParseIso8601(), startPosition, string.IsNullOrEmpty(endPosition) ? null : endPosition,
						DigitalLibraryRichText.Serializer.ReadRichTextFromXml(content.Decompress()),
						notes != null ? DigitalLibraryRichText.Serializer.ReadRichTextFromXml(notes.Decompress()) : null,
						SplitTags(tags), clippingId, itemId, rank);
				});
			}
		}

		/// <summary>
		/// SyncRevision is left unset, so GetClippingsDocumentRevisionNumber returns null for the
		/// new row. DataRefs are stored as the compressed JSON of each reference's saved string.
		/// The RowId comes from last_insert_rowid on the same connector.
		/// </summary>
		static long CreateClippingsDocumentForDocumentId(IConnector connector, Guid documentId, string strTitle, ReadOnlyCollection<DataTypeReference> dataRefs, SyncClientItemState syncState) {
			var now = DateTimeOffset.Now;
			connector.ExecuteNonQuery(
					@"insert into ClippingsDocuments(DocumentId, Title, ModifiedDate, SyncState, IsDeleted, DataRefs)
					values (@DocumentId, @Title, @ModifiedDate, @SyncState, 0, @DataRefs)",
					"DocumentId", documentId, "Title", strTitle, "DataRefs", dataRefs.Select(x => x.SaveToString()).ToReadOnlyCollection().ToCompressedJson(),
					"ModifiedDate", now.ToIso8601(), "SyncState", syncState);
			return connector.ExecuteScalar<long>("select last_insert_rowid()");
		}

		static long? GetClippingsRowIdFromClippingId(IConnector conn, Guid clippingId) {
			return conn.ExecuteScalar<long?>("select RowId from Clippings where ItemId = @ItemId", "ItemId", clippingId);
		}

		/// <summary>
		/// Inserts a row where only ItemId and DocumentRowId carry data: the text columns are
		/// empty, the blobs are empty and the revision is the empty Guid. The same batch returns
		/// the new RowId.
		/// </summary>
		public static long CreateClippingsPlaceHolder(IConnector conn, long documentRowId, Guid clippingId) {
			return conn.ExecuteScalar<long>(@"insert into Clippings(ItemId, DocumentRowId, Revision, ResourceId, StartPosition, EndPosition, CreatedDate, Title, Content)
					Values(@ItemId, @DocumentRowId, @Revision, '', '', '', '', X'', X'');
					select last_insert_rowid();",
					"ItemId", clippingId, "DocumentRowId", documentRowId, "Revision", Guid.Empty);
		}

		/// <summary>
		/// Returns null when no row has that DocumentId; callers either create one or skip.
		/// </summary>
		static long? GetClippingsDocumentRowIdFromDocumentId(IConnector conn, Guid documentId) {
			return conn.ExecuteScalar<long?>("select RowId from ClippingsDocuments where DocumentId = @DocumentId", "DocumentId", documentId);
		}

		/// <summary>
		/// Every insert gets a new revision Guid, while ItemId comes from clipping.SyncId. An item
		/// therefore keeps its identity across a reinsert, but each stored version is a distinct
		/// revision for sync.
		/// </summary>
		static long AddClipping(IConnector conn, long documentId, Clipping clipping, long rank) {
			return AddClipping(conn, documentId, clipping.SyncId, Guid.NewGuid(), clipping.ResourceId, clipping.StartPosition, clipping.EndPosition, clipping.CreatedAt.ToIso8601(),
					DigitalLibraryRichText.Serializer.WriteRichTextToXml(clipping.Title).Compress(),
					DigitalLibraryRichText.Serializer.WriteRichTextToXml(clipping.Content).Compress(),
					clipping.Notes != null ?  DigitalLibraryRichText.Serializer.WriteRichTextToXml(clipping.Notes).Compress() : null,
					JoinTags(clipping.Tags), rank);
		}

		/// <summary>
		/// A null endPosition is stored as an empty string because the column is not null.
		/// IsSubmitted falls to its default 0, so the new row counts as pending upload.
		/// </summary>
		static long AddClipping(IConnector conn, long documentId, Guid syncId, Guid revision, string resourceId, string startPosition, string endPosition, string createdAt, byte[] compresedTitle, byte[] compressedContent, byte[] compressedNotes, string joinedTags, long rank) {
			conn.ExecuteNonQuery(@"insert into Clippings(ItemId, DocumentRowId,
						Revision, ResourceId, StartPosition, EndPosition, CreatedDate,
						Title, Content, Notes, Tags, Rank)
					Values(@ItemId, @DocumentRowId,
						@Revision, @ResourceId, @StartPosition, @EndPosition, @CreatedDate,
						@Title, @Content, @Notes, @Tags, @Rank)", "ItemId", syncId, "DocumentRowId", documentId, "Revision", revision, "ResourceId", resourceId,
				"StartPosition", startPosition, "EndPosition", endPosition ?? "", "CreatedDate", createdAt, "Title", compresedTitle, "Content", compressedContent,
				"Notes", compressedNotes, "Tags", joinedTags, "Rank", rank);
			return conn.ExecuteScalar<long>("select last_insert_rowid()");
		}

		/// <summary>
		/// Each update gets a new revision Guid. The caller's isSubmitted value is written as is;
		/// DocumentSaver passes false, which queues the clipping for upload.
		/// </summary>
		private static bool UpdateClipping(IConnector conn, Clipping clipping, long rank, bool isSubmitted) {
			return UpdateClipping(conn, clipping.SyncId, clipping.ClippingId, Guid.NewGuid(), clipping.ResourceId, clipping.StartPosition, clipping.EndPosition, clipping.CreatedAt.ToIso8601(),
				DigitalLibraryRichText.Serializer.WriteRichTextToXml(clipping.Title).Compress(),
				DigitalLibraryRichText.Serializer.WriteRichTextToXml(clipping.Content).Compress(),
				clipping.Notes != null ?  DigitalLibraryRichText.Serializer.WriteRichTextToXml(clipping.Notes).Compress() : null,
				JoinTags(clipping.Tags), rank, isSubmitted);
		}

		/// <summary>
		/// Matching on both RowId and ItemId means a row that now belongs to a different item is
		/// not overwritten. The result is true only when exactly one row changed.
		/// </summary>
		static bool UpdateClipping(IConnector conn, Guid itemId, long clippingId, Guid revision, string resourceId, string startPosition, string endPosition, string createdAt, byte[] compresedTitle, byte[] compressedContent, byte[] compressedNotes, string joinedTags, long rank, bool isSubmitted) {
			return conn.ExecuteNonQuery(
					@"update Clippings
					set Revision = @Revision,
						ResourceId = @ResourceId,
						StartPosition = @StartPosition,
						EndPosition = @EndPosition,
						CreatedDate = @CreatedDate,
						Title = @Title,
						Content = @Content,
						Notes = @Notes,
						Tags = @Tags,
						Rank = @Rank,
						IsSubmitted = @IsSubmitted
					where RowId = @RowId and ItemId=@SyncId",
					"RowId", clippingId, "Revision", revision, "ResourceId", resourceId, "StartPosition", startPosition, "EndPosition", endPosition ?? "", "CreatedDate", createdAt,
					"Title", compresedTitle, "Content", compressedContent, "Notes", compressedNotes, "Tags", joinedTags, "Rank", rank, "SyncId", itemId, "IsSubmitted", isSubmitted) == 1;
		}

		/// <summary>
		/// A null or empty tag list is stored as null; for example, ["a","b"] is stored as "a;b".
		/// </summary>
		static string JoinTags(IEnumerable<string> tags) {
			return tags.IsNullOrEmpty() ? null : tags.Join(";");
		}

		/// <summary>
		/// A null or empty string reads back as null, so an empty tag list round-trips to null
		/// rather than to an empty list.
		/// </summary>
		static ReadOnlyCollection<string> SplitTags(string joinedTags) {
			return StringUtility.IsNullOrEmpty(joinedTags) ? null : joinedTags.Split(';').ToReadOnlyCollection();
		}

		/// <summary>
		/// Double-checked: the unlocked read skips the lock once disposal has started, and the read
		/// under the lock ensures the action never runs after OnDocumentManagerDisposing, which
		/// takes the same lock, has nulled m_documentManager.
		/// </summary>
		void GuardAgainstDisposal(Action action) {
			if (m_isDocumentManagerDisposing) return;
			lock (m_isDocumentManagerDisposingLock) {
				if (m_isDocumentManagerDisposing) return;
				action();
			}
		}

		/// <summary>
		/// Runs under the same lock as GuardAgainstDisposal, so no guarded action can be in
		/// progress while the flag is set and the reference dropped.
		/// </summary>
		void OnDocumentManagerDisposing(object sender, EventArgs e) {
			lock (m_isDocumentManagerDisposingLock) {
				m_isDocumentManagerDisposing = true;
				m_documentManager.Disposing -= OnDocumentManagerDisposing;
				m_documentManager = null;
			}
		}

		/// <summary>
		/// Called when sync reports a deletion. If the document manager has no info for the id, it
		/// does nothing.
		/// </summary>
		private void DeleteDocument(string documentId) {
			var documentInfo = m_documentManager.GetDocumentInfo(documentId);

			if (documentInfo != null) {
				// we temporarily suppress OnDocumentChanged because we don't need to delete the document data in response to our own actions
				using (m_deletingDocument.SetValue(true)) {
					m_documentManager.DeleteDocument(documentInfo);
				}
			}
		}

		/// <summary>
		/// Handles only Deleted notifications for clippings documents that this class did not cause
		/// itself. The row is soft-deleted, with IsDeleted set to 1 and the state set to Modified,
		/// so the deletion gets submitted. Its clippings stay until sync's DeleteItem removes them,
		/// and SyncRequested is raised even when no row was found.
		/// </summary>
		private void OnDocumentChanged(object sender, DocumentChangedEventArgs e) {
			if(!m_deletingDocument.Value && e.DocumentInfo.Kind == ClippingsDocument.DocumentKind && e.Operation == DocumentChangedOperation.Deleted) {
				using (var conn = m_database.CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction()) {
					var documentId = DocumentSyncUtility.ConvertDocumentIdToGuid(e.DocumentInfo.DocumentId);
					var clippingsDocumentRowId = GetClippingsDocumentRowIdFromDocumentId(conn, documentId);
					if(clippingsDocumentRowId.HasValue) {
						conn.ExecuteNonQuery(@"update ClippingsDocuments
								set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate
								where RowId = @RowId",
								"RowId", clippingsDocumentRowId.Value, "SyncState", SyncClientItemState.Modified,
								"ModifiedDate", DateTimeOffset.Now.ToIso8601());
						// The commit happens only when a row was updated; otherwise the
						// transaction ends with nothing written.
						conn.CommitTransaction();
					}
				}
				RaiseSyncRequested();
			}
		}

		private void RaiseDocumentsChanged(IEnumerable<string> documentIds) {
			m_documentManager.RaiseDocumentsChanged(documentIds);
		}

		bool UpgradeDatabase(IConnector conn, int currentSchemaVersion) {
			return false;
		}

		/// <summary>
		/// Each OurSyncClientRepository subscribes to this event in its constructor and answers it
		/// with RaiseItemModified.
		/// </summary>
		event EventHandler SyncRequested;

		void RaiseSyncRequested() {
			SyncRequested.Raise(this);
		}

		/// <summary>
		/// Pairs a clipping's id and revision with its rank, as read by
		/// GetClippingsItemRevisionIdsForDocument.
		/// </summary>
		sealed class ClippingsItemRevisionIdRank {
			public ClippingsItemRevisionId ItemRevisionid { get; set; }
			public long Rank { get; set; }
		}

		/// <summary>
		/// Uses the same Rank then CreatedDate order as GetClippingsForDocumentId, so a sync item's
		/// Items list follows the document's clipping order.
		/// </summary>
		static ReadOnlyCollection<ClippingsItemRevisionIdRank> GetClippingsItemRevisionIdsForDocument(IConnector conn, long documentRowId) {
			using (var reader = conn.ExecuteReader(@"select ItemId, Revision, Rank from Clippings where DocumentRowId = @DocumentRowId order by Rank, CreatedDate", "DocumentRowId", documentRowId)) {
				return reader.ReadToEnd(r => new ClippingsItemRevisionIdRank {
					ItemRevisionid = new ClippingsItemRevisionId {
						Id = r.GetValue<Guid>(0),
						Revision = r.GetValue<Guid>(1) },
					Rank = r.GetValue<long>(2)});
			}
		}

		sealed partial class OurSyncClientRepository : ManageableDocumentSyncClientRepository<ClippingsSyncItem>, ISyncSupportsExtendedMismatchReporting {
			private readonly ClippingsManager m_manager;
			/// <summary>
			/// Talks to the per-clipping endpoints. Clipping revisions are uploaded and downloaded
			/// here, separately from the document-level sync service.
			/// </summary>
			private readonly ClippingsServiceClient m_clippingsServiceClient;

			/// <summary>
			/// The base class gets a mapping from sync item id to document id. Subscribing to
			/// SyncRequested makes every local save or delete flag this repository as modified.
			/// </summary>
			public OurSyncClientRepository(ClippingsManager manager, IServiceEndpointProvider serviceEndpointProvider, WebServiceRequestSettings requestSettings) :
			base(manager.m_documentManager, itemId =>
					DocumentSyncUtility.ConvertGuidToDocumentId(ClippingsDocument.DocumentKind.Name, ClippingsSyncItem.ConvertIdToGuid(itemId))) {
				m_clippingsServiceClient = new ClippingsServiceClient(serviceEndpointProvider.GetUri("ClippingsSyncUri", ""),
					new JsonWebServiceClientSettings { RequestSettings = requestSettings });
				m_manager = manager;
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			protected override void CreateItem(string itemId, SyncClientItemState itemState) {
				if (Connector.ExecuteNonQuery(
						"insert into ClippingsDocuments(DocumentId, IsDeleted, Title, DataRefs, SyncState) values (@DocumentId, 1, @EmptyByteArray, @EmptyByteArray, @SyncState)",
						"DocumentId", ConvertItemIdToDatabaseId(itemId), "EmptyByteArray", new byte[0], "SyncState", itemState) != 1)
					throw new InvalidOperationException("Failed to create a clipping sync item");
			}

			/// <summary>
			/// Builds a sync item from the document row plus the ordered id and revision pairs of
			/// its clippings. Clipping content is not part of it; UploadClippingsItemsRevisions
			/// sends that separately. Returns null when no row exists.
			/// </summary>
			protected override ClippingsSyncItem ReadItem(string itemId) {
				var clippingsDocumentRowId = GetClippingsDocumentRowIdFromDocumentId(Connector, (Guid) ConvertItemIdToDatabaseId(itemId));
				if (!clippingsDocumentRowId.HasValue)
					return null;
				var itemRevisionIds = GetClippingsItemRevisionIdsForDocument(Connector, clippingsDocumentRowId.Value).Select(x => x.ItemRevisionid).ToReadOnlyCollection();
				using (var reader = Connector.ExecuteReader("select Title, DataRefs, SyncRevision, ModifiedDate, IsDeleted from ClippingsDocuments where RowId = @RowId",
						"RowId", clippingsDocumentRowId.Value)) {
					if (reader.Read()) {
						return new ClippingsSyncItem {
							Id = itemId,
							Title = reader.GetValue<string>(0),
							References = reader.GetValue<byte[]>(1).FromCompressedJson<ReadOnlyCollection<string>>(),
							RevisionNumber = reader.GetValue<long?>(2),
							ModifiedDate = reader.GetValue<string>(3).ParseIso8601(),
							IsDeleted = reader.GetValue<bool>(4),
							Items = itemRevisionIds
						};
					}
				}
				return null;
			}

			/// <summary>
			/// Throws when no row exists, since CreateItem runs first for new items. The clippings
			/// named in item.Items are reconciled before the document row itself is written, and a
			/// null Items is treated as empty.
			/// </summary>
			protected override void UpdateItem(ClippingsSyncItem item, SyncClientItemState itemState) {
				var clippingsDocumentRowId = GetClippingsDocumentRowIdFromDocumentId(Connector, (Guid) ConvertItemIdToDatabaseId(item.Id));
				if(!clippingsDocumentRowId.HasValue) {
					throw new InvalidOperationException("Failed to update item couldn't find row for item id in database");
				}

				UpdateReferencedClippingItemRevisions(clippingsDocumentRowId.Value, item.Items.EmptyIfNull());

				Connector.ExecuteNonQuery("update ClippingsDocuments set Title = @Title, ModifiedDate = @ModifiedDate, SyncState = @SyncState, SyncRevision = @SyncRevision, DataRefs = @DataRefs, IsDeleted = @IsDeleted where RowId = @RowId",
						"Title", item.Title, "DataRefs", item.References.ToCompressedJson(), "ModifiedDate", DateTimeOffset.Now.ToIso8601(), "SyncState", itemState,
						"SyncRevision", item.RevisionNumber, "IsDeleted", item.IsDeleted, "RowId", clippingsDocumentRowId);
			}

			/// <summary>
			/// Removes the document's clippings before its row, then throws unless exactly one
			/// document row was deleted.
			/// </summary>
			protected override void DeleteItem(string itemId) {
				var documentId = (Guid) ConvertItemIdToDatabaseId(itemId);
				var clippingsDocumentRowId = GetClippingsDocumentRowIdFromDocumentId(Connector, documentId);
				if(clippingsDocumentRowId.HasValue) {
					Connector.ExecuteNonQuery("delete from Clippings where DocumentRowId = @DocumentRowId", "DocumentRowId", clippingsDocumentRowId.Value);
				}
				if (Connector.ExecuteNonQuery("delete from ClippingsDocuments where DocumentId =@DocumentId", "DocumentId", documentId) != 1)
					throw new InvalidOperationException("unable to delete clippings item");
			}

			/// <summary>
			/// Compares every local clipping revision, submitted or not, with every revision the
			/// server document lists. Pairs with equal id and revision are compared by content, and
			/// unequal pairs are reported with both sides. Server-only and client-only revisions
			/// are reported with null on the other side. With RequeueClippingsItems, the affected
			/// local clippings are marked unsubmitted. Returns true if any mismatch was found.
			/// </summary>
			public bool DetectExtendedMismatches(IWorkState state, SyncItem clientItemDocument, SyncItem serverItemDocument,
				SyncMismatchBehavior mismatchBehavior, ISyncMismatchReporter mismatchReporter) {
				var mismatchFound = false;

				List<ClippingsItemRevisionData> serverClippingsItems;
				SyncClientIds clippingsSyncClientIds;
				Dictionary<ClippingsItemRevisionId, ClippingsItemRevisionData> clientClippingItemsRevisionsToSync;
				IEnumerable<ClippingsItemRevisionId> serverClippingItemIdsToDownload;
				// The connection is open only for the local reads and is closed before the network
				// download below.
				using (OpenConnection()) {
					var guid = ClippingsSyncItem.ConvertIdToGuid(clientItemDocument.Id);
					var clippingsDocumentRowId = GetClippingsDocumentRowIdFromDocumentId(Connector, guid).Value;

					clientClippingItemsRevisionsToSync = GetClientClippingsItemRevisionDataForDocument(clientItemDocument.Id, clippingsDocumentRowId, true)
							.ToDictionary(x => x.GetRevisionId(), ClippingsItemRevisionId.EquivalenceComparer);

					clippingsSyncClientIds = GetSyncClientIds();
				}

				serverClippingsItems = new List<ClippingsItemRevisionData>();
				// All server revisions are downloaded, so server-only items reach the "server only"
				// branch below.
				serverClippingItemIdsToDownload = ((ClippingsSyncItem)serverItemDocument).Items.EmptyIfNull();

				GetServerClippingsItems(clippingsSyncClientIds, serverClippingItemIdsToDownload, state,
						(items, s) => serverClippingsItems.AddRange(items));

				foreach (var serverClippingsItemData in serverClippingsItems) {
					var serverClippingsItemId = serverClippingsItemData.GetRevisionId();
					ClippingsItemRevisionData clientClippingsItemData;
					// The lookup uses the equivalence comparer on id and revision. Each match is
					// removed, so after this loop the dictionary holds only client-only revisions
					// for the second loop.
					if (clientClippingItemsRevisionsToSync.TryGetValue(serverClippingsItemId, out clientClippingsItemData)) {
						clientClippingItemsRevisionsToSync.Remove(serverClippingsItemId);

						if (!clientClippingsItemData.IsEquivalentTo(serverClippingsItemData)) {
							// Giving the clipping a new Revision with IsSubmitted false makes it
							// upload again as a fresh revision, instead of matching the server's
							// differing copy.
							if (mismatchBehavior == SyncMismatchBehavior.RequeueClippingsItems) {
								//set the IsSubmitted value to false to requeue both items
								using (OpenConnection())
									Connector.ExecuteNonQuery("update Clippings"
											+ "  set Revision = @Revision, IsSubmitted = @IsSubmitted where ItemId = @SyncId",
										"Revision", Guid.NewGuid(), "IsSubmitted", false, "SyncId", clientClippingsItemData.Id);
							}
							mismatchReporter.OnMismatch(clientClippingsItemData.ToJson(), serverClippingsItemData.ToJson());
							mismatchFound = true;
						}
					} else {
						mismatchReporter.OnMismatch(null, serverClippingsItemData.ToJson());
						mismatchFound = true;
					}
				}

				foreach (var extraClientClippingsItemData in clientClippingItemsRevisionsToSync.Values) {
					if (mismatchBehavior == SyncMismatchBehavior.RequeueClippingsItems) {
						//set the IsSubmitted value to false to requeue revisions that we have which aren't in the server
						using (OpenConnection())
							Connector.ExecuteNonQuery("update Clippings set IsSubmitted = @IsSubmitted where ItemId = @SyncId",
								"IsSubmitted", false, "SyncId", extraClientClippingsItemData.Id);
					}
					mismatchReporter.OnMismatch(extraClientClippingsItemData.ToJson(), null);
					mismatchFound = true;
				}

				return mismatchFound;
			}

			/// <summary>
			/// Delegates to the shared utilities backed by the items-to-patch table created with
			/// the database.
			/// </summary>
			protected override ClippingsSyncItem ReadItemToPatch(string itemId, long? revisionNumber) {
				return SqliteSyncClientRepositoryUtility.ReadItemToPatch<ClippingsSyncItem>(Connector, itemId, revisionNumber);
			}

			protected override void UpdateItemToPatch(ClippingsSyncItem item) {
				SqliteSyncClientRepositoryUtility.UpdateItemToPatch<ClippingsSyncItem>(Connector, item);
			}

			/// <summary>
			/// Works in two phases. In one transaction, it requeues revisions the server reported
			/// missing, then, for conflicts resolved as Undetermined or TakeOurs whose item is not
			/// deleted and whose local state is still Submitting, it computes which clipping
			/// revisions need downloading. After the commit, it downloads those revisions into
			/// DownloadedClippings, outside any transaction.
			/// </summary>
			protected override void PreIntegrateSubmitResult(SyncSubmitResult<ClippingsSyncItem> result, IWorkState state) {
				const string missingItemErrorCode = "clippingsSubmitError";

				var acceptedClippingsItemIdsByDocumentId =
						new List<KeyValuePair<SyncConflict<ClippingsSyncItem>, HashSet<ClippingsItemRevisionId>>>();

				SyncClientIds submitResultsSyncClientIds = null;

				using (OpenConnection())
				using (BeginTransaction()) {
					//set the IsSubmitted value to false to requeue revisions that we don't have in the server
					foreach (var syncError in result.Errors.EmptyIfNull().Where(x => x.ErrorCode == missingItemErrorCode && x.Details != null)) {
						var clippingsSubmitResonse = syncError.Details.FromJToken<ClippingsSubmitErrorDetails>();
						var clippingsItemsSet = false;
						foreach (var clippingsItem in clippingsSubmitResonse.MissingClippingsItemRevisions.EmptyIfNull()) {
							// ExecuteNonQuery returns the number of matched rows, so any nonzero
							// value means at least one local revision was requeued.
							if(Connector.ExecuteNonQuery("update Clippings set IsSubmitted = 0 where ItemId = @ItemId and Revision = @Revision",
									"ItemId", clippingsItem.Id, "Revision", clippingsItem.Revision) != 0) {
								clippingsItemsSet = true;
							}
						}
						// The document is marked Modified only when some clipping matched, so its
						// requeued revisions are uploaded on the next pass.
						if(clippingsItemsSet) {
							Connector.ExecuteNonQuery(
									"update ClippingsDocuments set SyncState = @SyncState where DocumentId = @DocumentId",
									"SyncState", SyncClientItemState.Modified, "DocumentId",
									ConvertItemIdToDatabaseId(syncError.SubmittedItemId));
						}
					}

					var conflictsToFetch = new List<SyncConflict<ClippingsSyncItem>>();
					foreach (var conflict in result.Conflicts.EmptyIfNull().Where(x =>
							x.Recommendation == SyncConflictResolution.Undetermined || x.Recommendation == SyncConflictResolution.TakeOurs)) {
						var recommendedItem = conflict.RecommendedItem ?? conflict.ConflictingItem;
						if (recommendedItem != null && !recommendedItem.IsDeleted) {
							if (GetItemState(conflict.SubmittedItemId) == SyncClientItemState.Submitting)
								conflictsToFetch.Add(conflict);
						}
					}

					if (conflictsToFetch.Count != 0) {
						submitResultsSyncClientIds = GetSyncClientIds();
						// Revisions already staged in DownloadedClippings are excluded from each
						// conflict's set, so none is fetched twice.
						var newItemRevisionIdsForConflicts = new ReadOnlyCollection<ClippingsItemRevisionId>(GetDownloadedClippingItemRevisionIds());
						foreach (var conflict in conflictsToFetch)
							acceptedClippingsItemIdsByDocumentId.Add(
									new KeyValuePair<SyncConflict<ClippingsSyncItem>, HashSet<ClippingsItemRevisionId>>(conflict,
											DetermineNewItemRevisionIds(conflict.RecommendedItem ?? conflict.ConflictingItem, newItemRevisionIdsForConflicts)));
					}

					//do this at the end so we only apply revisions we downloaded
					CommitTransaction();
				}

				// When a download fails, both the recommended and conflicting items are cleared,
				// which leaves the conflict with no item to apply.
				foreach (var acceptedClippingsIdsAndSyncItemKvp in acceptedClippingsItemIdsByDocumentId) {
					if (acceptedClippingsIdsAndSyncItemKvp.Value.Count != 0) {
						// Canceling returns at once and leaves the staged rows in place;
						// PostIntegrateSubmitResult also skips clearing them when canceled.
						if(state.Canceled)
							return;
						try {
							GetServerClippingsItems(submitResultsSyncClientIds, acceptedClippingsIdsAndSyncItemKvp.Value, state,
								AddDownloadedClippingItemRevisions);
						} catch (SyncClientException ex) {
							Log.Error("Error downloading clippings; generating submit error: " + ex.Message);
							acceptedClippingsIdsAndSyncItemKvp.Key.RecommendedItem = null;
							acceptedClippingsIdsAndSyncItemKvp.Key.ConflictingItem = null;
							continue;
						}
					}
				}
			}

			/// <summary>
			/// Staged downloads are needed only during integration, so they are cleared afterwards
			/// unless the work was canceled.
			/// </summary>
			protected override void PostIntegrateSubmitResult(IWorkState state) {
				if(!state.Canceled) {
					ClearDownloadedClippingItemRevisions();
				}
			}

			/// <summary>
			/// Mirrors PreIntegrateSubmitResult for downloaded items. Deleted items are skipped,
			/// each item's needed clipping revisions are computed in one transaction, and they are
			/// fetched afterwards. A failed download sets that item's RevisionNumber to null.
			/// </summary>
			protected override void PreIntegrateLatestItems(ReadOnlyCollection<ClippingsSyncItem> items, IWorkState state) {
				var itemsForClippingsItemData = items.Where(x => !x.IsDeleted).ToReadOnlyCollection();

				if (itemsForClippingsItemData.Count != 0) {
					List<KeyValuePair<ClippingsSyncItem, HashSet<ClippingsItemRevisionId>>> acceptedClippingsIdsAndSyncItems;
					SyncClientIds getLatestItemsSyncClientIds;
					using (OpenConnection())
					using (BeginTransaction()) {
						getLatestItemsSyncClientIds = GetSyncClientIds();
						ReadOnlyCollection<ClippingsItemRevisionId> newItemRevisionIdsForDocuments = GetDownloadedClippingItemRevisionIds();
						acceptedClippingsIdsAndSyncItems = new List<KeyValuePair<ClippingsSyncItem, HashSet<ClippingsItemRevisionId>>>();
						foreach (ClippingsSyncItem item in itemsForClippingsItemData) {
							if (state.Canceled)
								return;
							acceptedClippingsIdsAndSyncItems.Add(new KeyValuePair<ClippingsSyncItem, HashSet<ClippingsItemRevisionId>>(item,
									DetermineNewItemRevisionIds(item, newItemRevisionIdsForDocuments)));
						}
						//do this at the end so we don't try to apply download clipping items before they're downloaded
						CommitTransaction();
					}

					foreach (KeyValuePair<ClippingsSyncItem, HashSet<ClippingsItemRevisionId>> acceptedClippingsIdsAndSyncItemKvp in acceptedClippingsIdsAndSyncItems) {
						if (acceptedClippingsIdsAndSyncItemKvp.Value.Count != 0) {
							if(state.Canceled)
								return;
							try {
								GetServerClippingsItems(getLatestItemsSyncClientIds, acceptedClippingsIdsAndSyncItemKvp.Value, state,
									AddDownloadedClippingItemRevisions);
							} catch (SyncClientException ex) {
								Log.Error("Error downloading clippings; generating download error: " + ex.Message);
								acceptedClippingsIdsAndSyncItemKvp.Key.RevisionNumber = null;
								continue;
							}
						}
					}
				}
			}

			/// <summary>
			/// Same cleanup as PostIntegrateSubmitResult: staged revisions are cleared unless the
			/// work was canceled.
			/// </summary>
			protected override void PostIntegrateLatestItems(IWorkState state) {
				if (!state.Canceled) {
					ClearDownloadedClippingItemRevisions();
				}
			}

			/// <summary>
			/// Keeps only items whose clipping revisions were uploaded and whose row was still
			/// Submitting. Enumeration stops at cancellation, and ToReadOnlyCollection runs the
			/// uploads right away.
			/// </summary>
			protected override IEnumerable<ClippingsSyncItem> PostGatherModifiedItems(SyncOptions options, ReadOnlyCollection<ClippingsSyncItem> items, IWorkState state) {
				return items.UntilCanceled(state)
					.Where(x => UploadClippingsItemsRevisions(x.Id, state)).ToReadOnlyCollection();
			}

			/// <summary>
			/// Forwards each changing item id to the manager's RaiseSyncItemIntegrating.
			/// </summary>
			protected override void ReportChangingItems(ReadOnlyCollection<string> changingItemIds) {
				foreach(var changingItemId in changingItemIds) {
					m_manager.RaiseSyncItemIntegrating(changingItemId);
				}
			}

			/// <summary>
			/// For added or updated items, reads the title and data references and creates or
			/// updates the document, both left null if no row is found. For deletions, goes through
			/// DeleteDocument so OnDocumentChanged ignores them. It then resets the tokens of the
			/// changed documents and raises DocumentsChanged, each step guarded against disposal.
			/// </summary>
			protected override void ReportChangedItems(ReadOnlyCollection<SyncItemChange> changes) {
				using(OpenConnection()) {
					foreach(var change in changes) {
						var convertedItemId = ConvertStringItemIdToDocumentId(change.ItemId);
						switch(change.Kind) {
							case SyncItemChangeKind.Added:
							case SyncItemChangeKind.Updated:
								string title = null;
								ReadOnlyCollection<DataTypeReference> dataRefs = null;
								using(var reader = Connector.ExecuteReader(
										@"select Title, DataRefs
											from ClippingsDocuments
											where DocumentId = @DocumentId",
										"DocumentId", ConvertItemIdToDatabaseId(change.ItemId))) {
									if(reader.Read()) {
										title = reader.GetValue<string>(0);
										var dataReferences = reader.GetValue<byte[]>(1).FromCompressedJson<ReadOnlyCollection<string>>();
										// The stored strings are turned back into references
										// through DataTypeManager, reversing the SaveToString form
										// written when the document was saved.
										dataRefs = dataReferences.Select(x => DataTypeManager.Instance.LoadReference(x)).ToReadOnlyCollection();
									}
								}

								m_manager.GuardAgainstDisposal(() => m_manager.m_documentManager.CreateOrUpdate(ClippingsDocument.DocumentKind, convertedItemId, title, dataRefs, null));
								break;
							case SyncItemChangeKind.Deleted:
								m_manager.GuardAgainstDisposal(() => m_manager.DeleteDocument(convertedItemId));
								break;
						}
					}
				}
				m_manager.m_tokenSource.ResetTokens(changes.Select(x => ConvertStringItemIdToDocumentId(x.ItemId)));
				m_manager.GuardAgainstDisposal(() => m_manager.RaiseDocumentsChanged(changes.Select(x => ConvertStringItemIdToDocumentId(x.ItemId))));
			}

			/// <summary>
			/// Marks every clipping unsubmitted so that all revisions upload to the new server,
			/// then runs the base reset and clears the items-to-patch table.
			/// </summary>
			protected override void ResetAllItemsForNewServer() {
				Connector.ExecuteNonQuery("Update Clippings set IsSubmitted = 0;");
				base.ResetAllItemsForNewServer();
				SqliteSyncClientRepositoryUtility.ResetSyncItemsToPatch(Connector);
			}

			/// <summary>
			/// Passes the server-assigned revision numbers to the token source, so tokens already
			/// handed to editors carry them into the next Commit.
			/// </summary>
			protected override void ReportNewRevisionNumbers(IEnumerable<SyncItemIdAndRevisionNumber> newRevisionNumbers) {
				m_manager.m_tokenSource.UpdateTokens(newRevisionNumbers);
			}

			protected override string ConvertDatabaseIdToItemId(object databaseId) {
				return ClippingsSyncItem.ConvertIdToString((Guid) databaseId);
			}

			protected override object ConvertItemIdToDatabaseId(string itemId) {
				return ClippingsSyncItem.ConvertIdToGuid(itemId);
			}

			/// <summary>
			/// Turns a sync item id into a Guid and then into a document id for the clippings kind,
			/// the form the document manager uses.
			/// </summary>
			string ConvertStringItemIdToDocumentId(string itemId) {
				var unconvertedItemId = ConvertItemIdToDatabaseId(itemId);
				return DocumentSyncUtility.ConvertGuidToDocumentId(ClippingsDocument.DocumentKind.Name, (Guid) unconvertedItemId);
			}

			protected override bool SupportsPatchingCore() {
				return true;
			}

			protected override IConnector CreateConnector() {
				return m_manager.m_database.CreateConnector();
			}

			/// <summary>
			/// Tells the base repository which table and columns hold each item's id, deleted flag,
			/// revision and sync state.
			/// </summary>
			protected override SqliteSyncClientRepositoryItemSchema ItemSchema {
				get {
					return new SqliteSyncClientRepositoryItemSchema {
						TableName = "ClippingsDocuments", IdColumnName = "DocumentId", IsDeletedColumnName = "IsDeleted",
						RevisionNumberColumnName = "SyncRevision", StateColumnName = "SyncState"
					};
				}
			}

			/// <summary>
			/// Downloads the requested revisions in batches of at most 100, removing duplicates
			/// with the equivalence comparer, and passes each response to action before removing
			/// what arrived. For example, 250 ids that all come back take batches of 100, 100 and
			/// 50; if a batch returns only 60, the remaining 190 are requested again. An empty
			/// response throws, because otherwise the set would never shrink and the loop would not
			/// end.
			/// </summary>
			void GetServerClippingsItems(SyncClientIds clientIds, IEnumerable<ClippingsItemRevisionId> itemRevisionIds,
					IWorkState state, Action<IEnumerable<ClippingsItemRevisionData>, IWorkState> action) {
				var clippingsRevisionIdsToDownload = new HashSet<ClippingsItemRevisionId>(itemRevisionIds, ClippingsItemRevisionId.EquivalenceComparer);

				while (clippingsRevisionIdsToDownload.Count != 0) {
					if (state.Canceled)
						return;
					var itemIdsList = clippingsRevisionIdsToDownload.Take(100).ToList();
					try {
						ClippingsServiceClient.GetClippingsItemsResponse getClippingsItemsResponse;
						using (Log.TimedInfo("Downloading {0} of {1} remaining clipping items.", itemIdsList.Count, clippingsRevisionIdsToDownload.Count)) {
							getClippingsItemsResponse = m_clippingsServiceClient.GetClippingsItems(new GetClippingsItemsRequest {
								ClientIds = clientIds,
								Items = itemIdsList,
								AllowPartial = true
							}, state);
						}
						if (state.Canceled)
							break;
						var clippingsDatas = getClippingsItemsResponse.OK.Items.EmptyIfNull().ToList();
						if (clippingsDatas.Count == 0)
							throw new SyncClientException("Failed to get clippings items.");

						// The action runs before the received ids are removed, so a cancel between
						// the two only causes a re-download, never a loss.
						action(clippingsDatas, state);

						if (state.Canceled)
							break;

						clippingsRevisionIdsToDownload.ExceptWith(
							clippingsDatas.Select(x => new ClippingsItemRevisionId { Id = x.Id, Revision = x.Revision }));
					} catch (WebServiceException ex) {
						throw new SyncClientException("Failed to get clippings items.", ex);
					}
				}
			}

			/// <summary>
			/// Insert-or-replace keyed by item and revision, so fetching the same revision again
			/// overwrites the staged copy. A cancel returns before the commit, leaving this batch
			/// unstaged.
			/// </summary>
			private void AddDownloadedClippingItemRevisions(IEnumerable<ClippingsItemRevisionData> clippingsItemRevisions,
					IWorkState state) {
				using(OpenConnection()) {
					using(BeginTransaction()) {
						foreach(var clippingsItemRevision in clippingsItemRevisions) {
							Connector.ExecuteNonQuery(@"insert or replace into DownloadedClippings (ItemId, Revision, CompressedJson) values (@ItemId, @Revision, @CompressedJson);",
								"ItemId", clippingsItemRevision.Id, "Revision", clippingsItemRevision.Revision, "CompressedJson", clippingsItemRevision.ToCompressedJson());
							if (state.Canceled)
								return;
						}
						CommitTransaction();
					}
				}
			}

			/// <summary>
			/// Returns the revisions the item lists that are neither stored locally for its
			/// document nor already staged. For example, if the item lists A1, B2 and C1, the
			/// document holds A1 and B1, and C1 is staged, the result is {B2}.
			/// </summary>
			HashSet<ClippingsItemRevisionId> DetermineNewItemRevisionIds(ClippingsSyncItem item,
				IEnumerable<ClippingsItemRevisionId> downloadedClippingsItemRevisionIds) {
				var newItemRevisionIdsForDocument = new HashSet<ClippingsItemRevisionId>(ClippingsItemRevisionId.EquivalenceComparer);
				if (item.Items != null)
					newItemRevisionIdsForDocument.AddRange(item.Items);

				var clippingsDocumentRowId = GetClippingsDocumentRowIdFromDocumentId(Connector, (Guid) ConvertItemIdToDatabaseId(item.Id));
				if(clippingsDocumentRowId.HasValue)
					newItemRevisionIdsForDocument.ExceptWith(
						GetClippingsItemRevisionIdsForDocument(Connector, clippingsDocumentRowId.Value).Select(x => x.ItemRevisionid));

				newItemRevisionIdsForDocument.ExceptWith(downloadedClippingsItemRevisionIds);
				return newItemRevisionIdsForDocument;
			}

			/// <summary>
			/// Empties the staging table in its own transaction.
			/// </summary>
			private void ClearDownloadedClippingItemRevisions() {
				using(OpenConnection()) {
					using(BeginTransaction()) {
						Connector.ExecuteNonQuery("delete from DownloadedClippings;");
						CommitTransaction();
					}
				}
			}

			/// <summary>
			/// Uploads a document's unsubmitted clipping revisions only while its row is still
			/// Submitting. Batches hold at most 100 items or 250000 bytes of JSON. Each batch is
			/// marked submitted in its own transaction right after it succeeds, so a later failure
			/// re-sends only what remains. Returns false on a canceled upload or when the row is no
			/// longer Submitting, and true otherwise, including when there was nothing to send.
			/// </summary>
			bool UploadClippingsItemsRevisions(string documentId, IWorkState state) {
				SyncClientIds syncClientIds;
				ReadOnlyCollection<ClippingsItemRevisionData> clippingsItemRevisionDatas;
				using (OpenConnection()) {
					using (BeginTransaction()) {
						// make sure the client item is the right state
						var convertedItemId = (Guid) ConvertItemIdToDatabaseId(documentId);
						syncClientIds = GetSyncClientIds();
						var rowId = GetClippingsDocumentRowIdFromDocumentId(Connector, convertedItemId).Value;
						if (Connector.ExecuteScalar<SyncClientItemState>("select SyncState from ClippingsDocuments where RowId = @RowId",
								"RowId", rowId) != SyncClientItemState.Submitting)
							return false;

						clippingsItemRevisionDatas = GetClientClippingsItemRevisionDataForDocument(documentId, rowId, false);

						CommitTransaction();
					}
				}
				if (clippingsItemRevisionDatas.Count != 0) {
					// Tracks only the item range for the log; for example, batches of 100 and 40
					// are logged as 0-99 and 100-139.
					var currentClippingsItemIndex = 0;
					var batchTracker = new BatchTracker<ClippingsItemRevisionData>{ MaxCountPerBatch = 100, MaxSizePerBatch = 250000,
						ItemSizeGetter = x => x.ToJsonByteCount() };
					foreach (ReadOnlyCollection<ClippingsItemRevisionData> chunkedClippingDatas in
							clippingsItemRevisionDatas.EnumerateBatches(batchTracker.StartsNewBatch)) {
						if (state.Canceled)
							return false;

						try {
							var lastClippingIndex = currentClippingsItemIndex;
							currentClippingsItemIndex += chunkedClippingDatas.Count;
							using (Log.TimedInfo("Submitting items {0}-{1} of {2} clippings items for document {3}.",
									lastClippingIndex, currentClippingsItemIndex - 1, clippingsItemRevisionDatas.Count, documentId)) {
								m_clippingsServiceClient.CreateClippingsItems(new CreateClippingsItemsRequest {
									ClientIds = syncClientIds,
									Items = chunkedClippingDatas
								},
									state);
							}
						} catch (WebServiceException ex) {
							throw new SyncClientException("Failed to submit clippings items.", ex);
						}
						if (state.Canceled)
							return false;
						using (OpenConnection())
						using (BeginTransaction()) {
							foreach (var clippingItem in chunkedClippingDatas) {
								// Matching on revision as well means a clipping edited during the
								// upload, which now has a new revision, stays unsubmitted and is
								// sent again.
								Connector.ExecuteNonQuery("update Clippings set IsSubmitted = 1 where " +
										"ItemId = @ItemId and Revision = @Revision",
										"ItemId", clippingItem.Id, "Revision", clippingItem.Revision);
							}
							CommitTransaction();
						}
					}
				}
				return true;
			}

			/// <summary>
			/// Mismatch detection passes true to get every clipping; uploads pass false to get only
			/// pending ones. An empty EndPosition becomes null, and each record is validated before
			/// it is returned.
			/// </summary>
			ReadOnlyCollection<ClippingsItemRevisionData> GetClientClippingsItemRevisionDataForDocument(string documentId,
					long clippingsDocumentRowId, bool includeSubmittedClippings) {
				var sql = @"select ItemId, Revision, ResourceId, StartPosition, EndPosition, CreatedDate, Title, Content, Notes, Tags
					from Clippings where DocumentRowId = @DocumentRowId";
				if(!includeSubmittedClippings) {
					sql += " and IsSubmitted = 0";
				}
				sql += " order by Rank, CreatedDate";
				using (var reader = Connector.ExecuteReader(sql, "DocumentRowId", clippingsDocumentRowId)) {
					return reader.ReadToEnd(r => {
						var tags = r.GetValue<string>(9);
						var endPosition = r.GetValue<string>(4);
						ClippingsItemRevisionData clippingsItemRevisionData = new ClippingsItemRevisionData {
							Id = r.GetValue<Guid>(0),
							Revision = r.GetValue<Guid>(1),
							DocumentId = documentId,
							ResourceId = r.GetValue<string>(2),
							StartPosition = r.GetValue<string>(3),
							EndPosition = endPosition != "" ? endPosition : null,
							CreatedDate = r.GetValue<string>(5).ParseIso8601(),
							UserTitle = r.GetValue<byte[]>(6).Decompress(),
							Content = r.GetValue<byte[]>(7).Decompress(),
							Notes = r.GetValue<byte[]>(8).Decompress(),
							Tags = SplitTags(tags)
						};
						clippingsItemRevisionData.Validate();
						return clippingsItemRevisionData;
					});
				}
			}

			/// <summary>
			/// Combines the stored server id and the local database id that every clippings service
			/// request carries.
			/// </summary>
			SyncClientIds GetSyncClientIds() {
				return new SyncClientIds { ServerId = GetServerId(), ClientId = GetDatabaseId() };
			}

			/// <summary>
			/// Returns null when that id and revision are not staged; otherwise decompresses the
			/// stored JSON.
			/// </summary>
			ClippingsItemRevisionData GetDownloadedClippingItemRevision(ClippingsItemRevisionId currentItemId) {
				var json = Connector.ExecuteScalar<byte[]>(
						"select CompressedJson from DownloadedClippings where ItemId = @ItemId and Revision = @Revision",
						"ItemId", currentItemId.Id,
						"Revision", currentItemId.Revision);
				return json != null ? json.FromCompressedJson<ClippingsItemRevisionData>() : null;
			}

			/// <summary>
			/// Lists every staged id and revision pair, used to skip revisions already downloaded.
			/// </summary>
			ReadOnlyCollection<ClippingsItemRevisionId> GetDownloadedClippingItemRevisionIds() {
				using (var reader = Connector.ExecuteReader("select ItemId, Revision from DownloadedClippings")) {
					return reader.ReadToEnd(r => new ClippingsItemRevisionId {
						Id = r.GetValue<Guid>(0),
						Revision = r.GetValue<Guid>(1)
					});
				}
			}
		}

	}
}
