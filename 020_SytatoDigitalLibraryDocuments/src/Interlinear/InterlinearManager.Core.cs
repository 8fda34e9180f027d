/*
 * Stores interlinear documents in one SQLite database and gives InterlinearDocument its reads and
 * writes: preferences, fragment status, line definitions, the values, merges and notes per word,
 * lemmas and bulk fills. LoadDocument must run for an external id before the other calls, because
 * it finds or creates the Documents row and records its row id in m_documentIds. Each later method
 * begins with GetDocumentId(externalId) and queries by that row id. SetPreferences,
 * SetFragmentStatus and DoFillWork write inside a transaction, commit, and then call
 * RaiseSyncRequested; DoFillWork also raises SegmentsChanged. DatabaseActions holds the shared SQL
 * statements, and each takes an already open connector so the caller decides the transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Resources.InterlinearDatabase;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Lorvinix.InterlinearDocumentServices;
using Lorvinix.Sync.Client;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	/// <summary>
	/// The manager's core that the other pieces rest on: its database (one SQLite file under the kind's folder), the
	/// document ids of the loaded documents, the document API <see cref="InterlinearDocument"/> calls, its events and
	/// the database actions the pieces share.
	/// </summary>
	public sealed partial class InterlinearManager
	{
		/// <summary>
		/// Builds the id map and its lock, then gets a connector provider for the kind's database
		/// file from the document manager's factory. The provider gets four things: a connection
		/// factory, a check that DatabaseInfo.Version equals c_schemaVersion, a script that creates
		/// every table and writes that version, and SQLiteUtility.IsDatabaseCorrupt.
		/// </summary>
		public InterlinearManager(DocumentManager documentManager)
		{
			m_documentManager = documentManager;
			// External ids are matched ordinally, so two ids that differ only in letter case get
			// separate entries.
			m_documentIds = new Dictionary<string, long>(StringComparer.Ordinal);
			// LoadDocument takes this lock for writing, so lookups from other threads never see
			// the dictionary while it is being changed.
			m_documentIdsLock = new ReaderWriterLockSlim();
			m_isDocumentManagerDisposingLock = new object();
			m_isDeletingDocumentInDocumentManager = new Scoped<bool>();

			string kindName = InterlinearDocument.DocumentKind.Name;
			// The path is relative and keeps a folder per kind: for a kind named K it is K\K.db on
			// Windows, because Path.Combine inserts the platform separator.
			string relativePath = Path.Combine(kindName, kindName + ".db");
			// Documents, Lines, Segments, Fragments and Preferences carry sync columns (SyncId or
			// a natural key, IsDeleted, Version, Epoch, SyncState, ModifiedDate, LastUploadId).
			// SegmentData, MergedSegmentData and Notes hang off a segment and a line and have no
			// sync columns. The unique keys allow one segment per (DocumentId, WordNumber), one
			// fragment per (DocumentId, FirstWordNumber) and one Preferences row per document. No
			// foreign keys are declared, so the delete helpers must clear child rows themselves.
			// The final insert writes the version that the check delegate reads back.
			m_database = documentManager.ConnectorProviderFactory.GetProviderForPath(relativePath, SQLiteUtility.CreateDefaultConnection,
				conn => c_schemaVersion == conn.ExecuteScalar<int>("select Version from DatabaseInfo;"),
				conn => conn.ExecuteNonQuery(@"
				create table DatabaseInfo (
					Version int not null
				);

				create table SyncInfo (
					Key text primary key not null,
					Value text
				);

				create table SyncUploadInfo (
					Id text primary key not null,
					Date text not null
				);

				create table Documents (
					Id integer primary key autoincrement,
					ExternalId text not null,
					SyncId text unique,
					IsDeleted bool not null default 0,
					Version integer,
					Epoch integer,
					SyncState int not null,
					ModifiedDate text not null,
					LastUploadId text,
					Title text,
					GroupId integer,
					ResourceId text,
					ReferenceRanges text,
					IsStarted bool not null default 0,
					ExtraPropertiesJson text
				);

				create table Lines (
					Id integer primary key autoincrement,
					DocumentId integer not null,
					SyncId text unique,
					IsDeleted bool not null default 0,
					Version integer,
					Epoch integer,
					SyncState int not null,
					ModifiedDate text not null,
					LastUploadId text,
					Name text,
					Kind int,
					Language text,
					DataTypeName text,
					ListValues text,
					GlossSource text,
					Regex text,
					SuggestLineId integer,
					SuggestResourceLineName text,
					SuggestFoldings text,
					CompleteAllWords bool,
					CompleteLineId integer,
					CompleteResourceLineName text,
					CompleteOccurrenceCount integer,
					CompleteOccurrenceKind int,
					CompleteMatchQuery text,
					ExtraPropertiesJson text
				);

				create table Segments (
					Id integer primary key autoincrement,
					DocumentId integer not null,
					WordNumber text not null,
					IsDeleted bool not null default 0,
					Version integer,
					Epoch integer,
					SyncState int not null,
					ModifiedDate text not null,
					LastUploadId text,
					ExtraPropertiesJson text,
					unique (DocumentId, WordNumber)
				);

				create table SegmentData (
					Id integer primary key autoincrement,
					SegmentId integer not null,
					LineId integer not null,
					Value text not null,
					FoldedValue text
				);
				create index SegmentDataSegmentIdLineId on SegmentData (SegmentId, LineId);
				create index SegmentDataLineIdValue on SegmentData (LineId, Value);

				create table MergedSegmentData (
					Id integer primary key autoincrement,
					SegmentId integer not null,
					LineId integer not null,
					StartSegmentWordNumber text not null
				);

				create table Notes (
					Id integer primary key autoincrement,
					SegmentId integer not null,
					LineId integer not null,
					Value text not null
				);

				create table Fragments (
					Id integer primary key autoincrement,
					DocumentId integer not null,
					FirstWordNumber text not null,
					IsDeleted bool not null default 0,
					Version integer,
					Epoch integer,
					SyncState int not null,
					ModifiedDate text not null,
					LastUploadId text,
					Status int not null default 0,
					Translation text,
					ExtraPropertiesJson text,
					unique (DocumentId, FirstWordNumber)
				);

				create table Preferences (
					Id integer primary key autoincrement,
					DocumentId integer not null unique,
					IsDeleted bool not null default 0,
					Version integer,
					Epoch integer,
					SyncState int not null,
					ModifiedDate text not null,
					LastUploadId text,
					Value text,
					ExtraPropertiesJson text
				);

				insert into DatabaseInfo (Version) values (@Version);
				", "Version", c_schemaVersion),
				SQLiteUtility.IsDatabaseCorrupt);

			// Subscribing can throw ObjectDisposedException if the document manager is already being torn down.
			try
			{
				// Both handlers are added inside one try. If the first subscription succeeds and
				// the second throws, the Disposing handler stays attached, and the flag below is
				// still set.
				m_documentManager.Disposing += DocumentManager_Disposing;
				m_documentManager.DocumentChanged += DocumentManager_DocumentChanged;
			}
			catch (ObjectDisposedException)
			{
				m_isDocumentManagerDisposing = true;
			}
		}

		public event EventHandler<InterlinearLinesChangedEventArgs> LinesChanged;

		public event EventHandler<InterlinearFragmentChangedEventArgs> FragmentChanged;

		public event EventHandler<InterlinearSegmentsChangedEventArgs> SegmentsChanged;

		public event EventHandler<InterlinearPreferencesChangedEventArgs> PreferencesChanged;

		/// <summary>
		/// This is an iterator, so CreateDocumentSyncClient runs only when the caller enumerates,
		/// and it yields exactly one client.
		/// </summary>
		public override IEnumerable<ISyncClient> CreateSyncV3Clients(WebServiceRequestSettings requestSettings, UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			yield return CreateDocumentSyncClient(requestSettings, userEventManager);
		}

		/// <summary>
		/// Finds the document's row by its external id (a new row for a document seen the first time) and keeps its id.
		/// </summary>
		internal void LoadDocument(string externalId, string title)
		{
			// The lookup and the insert share one transaction, so a first load commits both
			// together. ExternalId has no unique constraint in the schema, so "limit 1" takes
			// whichever matching row SQLite returns first.
			long documentId;
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				long? existingId = conn.ExecuteScalar<long?>("select Id from Documents where ExternalId = @ExternalId limit 1;", "ExternalId", externalId);
				if (existingId.HasValue)
				{
					documentId = existingId.Value;
				}
				else
				{
					// A new row starts as Modified, with the current time in ISO 8601 form, so it
					// is a candidate for upload. The trailing "select last_insert_rowid()" runs in
					// the same command and returns the autoincrement Id that was just assigned.
					documentId = conn.ExecuteScalar<long>(@"
						insert into Documents (ExternalId, SyncState, ModifiedDate, Title)
						values (@ExternalId, @SyncState, @ModifiedDate, @Title);
						select last_insert_rowid();
						", "ExternalId", externalId, "SyncState", SyncItemState.Modified, "ModifiedDate", DateTimeOffset.Now.ToIso8601(), "Title", title);
				}
				conn.CommitTransaction();
			}

			// The map is updated only after the commit, so an id is recorded only once its row is
			// stored. A repeat load for the same external id simply overwrites the entry with the
			// same value.
			using (ReaderWriterLockSlimUtility.AcquireWriteLock(m_documentIdsLock))
				m_documentIds[externalId] = documentId;
		}

		/// <summary>
		/// Assumes the Documents row exists: the result of reader.Read() is not checked before the
		/// columns are read.
		/// </summary>
		internal void GetDocumentInfo(string externalId, out string resourceId, out ReadOnlyCollection<DataTypeReference> references, out bool isStarted)
		{
			long documentId = GetDocumentId(externalId);
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader("select ResourceId, ReferenceRanges, IsStarted from Documents where Id = @Id;", "Id", documentId))
			{
				reader.Read();
				resourceId = reader.GetValue<string>(0);
				string referenceRanges = reader.GetValue<string>(1);
				// ReferenceRanges holds references separated by ';'. For example, "a;;b" splits
				// into "a" and "b", because RemoveEmptyEntries drops the empty middle piece.
				// Pieces that TryLoadReference cannot load become null and are dropped. A null
				// column gives an empty collection.
				references = (referenceRanges ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
					.Select(DataTypeUtility.TryLoadReference).WhereNotNull().ToReadOnlyCollection();
				isStarted = reader.GetBoolean(2);
			}
		}

		/// <summary>
		/// The document's preferences (JSON in its Preferences row); defaults when it has none.
		/// </summary>
		internal InterlinearPreferences GetPreferences(string externalId)
		{
			long documentId = GetDocumentId(externalId);
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			{
				// The query skips soft-deleted rows, so a deleted row and a missing row both fall
				// back to new InterlinearPreferences().
				string value = conn.ExecuteScalar<string>("select Value from Preferences where DocumentId = @DocumentId and not IsDeleted limit 1;", "DocumentId", documentId);
				// A stored JSON "null" deserializes to null, and the ?? turns that into defaults
				// as well.
				return (value == null ? null : JsonConvert.DeserializeObject<InterlinearPreferences>(value)) ?? new InterlinearPreferences();
			}
		}

		internal void SetPreferences(string externalId, InterlinearPreferences preferences)
		{
			long documentId = GetDocumentId(externalId);
			string value = JsonConvert.SerializeObject(preferences);
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// GetPreferencesId does not filter on IsDeleted, so a soft-deleted row is revived
				// by the update below instead of being inserted again. An insert would break the
				// unique DocumentId constraint on Preferences.
				long? preferencesId = DatabaseActions.GetPreferencesId(conn, documentId);
				if (preferencesId.HasValue)
				{
					// Clearing LastUploadId and setting SyncState to Modified marks the row as
					// changed locally, and this happens even when the value is the same as before.
					conn.ExecuteNonQuery(@"
						update Preferences
						set IsDeleted = 0, LastUploadId = null, SyncState = @SyncState, ModifiedDate = @ModifiedDate, Value = @Value
						where Id = @Id;
						", "SyncState", SyncItemState.Modified, "ModifiedDate", DateTimeOffset.Now.ToIso8601(), "Value", value, "Id", preferencesId.Value);
				}
				else
				{
					DatabaseActions.InsertPreferences(conn, documentId, null, null, SyncItemState.Modified, DateTimeOffset.Now.ToIso8601(), value, null);
				}
				conn.CommitTransaction();
			}
			// This is raised after the commit, so a sync it starts can read the new row.
			RaiseSyncRequested();
		}

		/// <summary>
		/// The document's lines (placeholders for lines whose definition has not arrived yet are left out).
		/// </summary>
		internal ReadOnlyCollection<InterlinearDocumentLineInfo> GetLineInfos(string externalId)
		{
			// A line is read only when it is not deleted and has a name. Placeholder rows from
			// InsertPlaceholderLine leave Name null, so they are skipped. Ordering by Id returns
			// lines in the order they were inserted.
			long documentId = GetDocumentId(externalId);
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(@"
				select Id, Name, Language, DataTypeName, SuggestLineId, SuggestResourceLineName, CompleteAllWords, CompleteLineId, CompleteResourceLineName, CompleteOccurrenceCount, CompleteOccurrenceKind, CompleteMatchQuery
				from Lines
				where DocumentId = @DocumentId and not IsDeleted and Name is not null
				order by Id;
				", "DocumentId", documentId))
			{
				return reader.ReadToEnd(record =>
				{
					string language = record.GetValue<string>(2);
					string dataTypeName = record.GetValue<string>(3);
					// Line ids are stored as SQLite integers (long) and narrowed to int, which is
					// the type InterlinearDocumentLineInfo and SegmentData.LineId use here.
					int? completeLineId = (int?) record.GetValue<long?>(7);
					string completeResourceLineName = record.GetValue<string>(8);
					int? occurrenceCount = (int?) record.GetValue<long?>(9);
					int? occurrenceKind = record.GetValue<int?>(10);
					string matchQuery = record.GetValue<string>(11);
					// The occurrence part is built only when both count and kind are present, and
					// the match part only when a query is present. Both parts share CompleteLineId
					// and CompleteResourceLineName. A null CompleteAllWords counts as false, and
					// the whole object is dropped unless IsValid() accepts it.
					var completionInfo = new InterlinearCompletionInfo(record.GetValue<bool?>(6) ?? false,
						occurrenceCount.HasValue && occurrenceKind.HasValue ? new InterlinearCompletionOccurrenceInfo(completeLineId, completeResourceLineName, occurrenceCount.Value, (InterlinearCompleteOccurrenceKind) occurrenceKind.Value) : null,
						matchQuery != null ? new InterlinearCompletionMatchInfo(completeLineId, completeResourceLineName, matchQuery) : null);
					// Either a suggestion line id or a resource line name makes the line
					// suggestible. The InterlinearSuggestionInfo created for it carries no values
					// from these columns.
					bool hasSuggestions = record.GetValue<long?>(4).HasValue || record.GetValue<string>(5) != null;
					// An empty Language string is treated the same as null. DataTypeName is
					// resolved by name through DataTypeManager.Instance.
					return new InterlinearDocumentLineInfo(record.GetString(1),
						string.IsNullOrEmpty(language) ? null : new LanguageName(language),
						dataTypeName == null ? null : DataTypeManager.Instance.DataTypes[dataTypeName],
						(int) record.GetInt64(0),
						hasSuggestions ? new InterlinearSuggestionInfo() : null,
						completionInfo.IsValid() ? completionInfo : null);
				});
			}
		}

		internal InterlinearStatus GetFragmentStatus(string externalId, WordNumberReference firstWordNumberInFragment)
		{
			long documentId = GetDocumentId(externalId);
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			{
				// The first word number is stored as its SaveToString form. That form is also the
				// unique key the setter writes, so the same reference finds the same row.
				int? status = conn.ExecuteScalar<int?>("select Status from Fragments where DocumentId = @DocumentId and FirstWordNumber = @FirstWordNumber and not IsDeleted limit 1;",
					"DocumentId", documentId, "FirstWordNumber", firstWordNumberInFragment.SaveToString());
				// A missing or deleted fragment reads as NotStarted, so callers never get null.
				return status.HasValue ? (InterlinearStatus) status.Value : InterlinearStatus.NotStarted;
			}
		}

		internal void SetFragmentStatus(string externalId, WordNumberReference firstWordNumberInFragment, InterlinearStatus status)
		{
			long documentId = GetDocumentId(externalId);
			string firstWordNumber = firstWordNumberInFragment.SaveToString();
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// GetFragmentId does not filter on IsDeleted, so a deleted fragment is revived
				// (IsDeleted = 0) instead of colliding with the unique (DocumentId,
				// FirstWordNumber) key.
				long? fragmentId = DatabaseActions.GetFragmentId(conn, documentId, firstWordNumber);
				if (fragmentId.HasValue)
				{
					// Only Status changes on update. Translation and ExtraPropertiesJson keep
					// their stored values, while a new row gets null for both.
					conn.ExecuteNonQuery(@"
						update Fragments
						set IsDeleted = 0, LastUploadId = null, SyncState = @SyncState, ModifiedDate = @ModifiedDate, Status = @Status
						where Id = @Id;
						", "SyncState", SyncItemState.Modified, "ModifiedDate", DateTimeOffset.Now.ToIso8601(), "Status", (int) status, "Id", fragmentId.Value);
				}
				else
				{
					DatabaseActions.InsertFragment(conn, documentId, firstWordNumber, null, null, SyncItemState.Modified, DateTimeOffset.Now.ToIso8601(), status, null, null);
				}
				conn.CommitTransaction();
			}
			RaiseSyncRequested();
		}

		/// <summary>
		/// The values, merges and notes of the given words on the selected lines, by word number (a word without any
		/// has an empty list).
		/// </summary>
		internal ReadOnlyDictionary<WordNumberReference, ReadOnlyCollection<InterlinearDocumentSegmentData>> GetSegmentDatas(string externalId,
			ReadOnlyCollection<WordNumberReference> wordNumbers, ReadOnlyCollection<InterlinearDocumentLineInfo> selectedDocumentLines, IWorkState state)
		{
			// GetDocumentId runs first, before any other work.
			long documentId = GetDocumentId(externalId);
			// Selected lines are keyed by DocumentLineId, so ToDictionary throws if two selected
			// lines share an id.
			var lines = selectedDocumentLines.ToDictionary(x => x.DocumentLineId);
			// Distinct makes duplicate word numbers collapse into one key. Every requested word
			// gets an entry up front, so words with no segment, or words not reached before
			// cancellation, come back with empty lists.
			var result = wordNumbers.Distinct().ToDictionary(x => x, x => new List<InterlinearDocumentSegmentData>());
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			{
				foreach (WordNumberReference wordNumber in result.Keys.ToList())
				{
					// When the work is canceled the loop stops, and the remaining words keep their
					// empty lists.
					if (state.Canceled)
						break;
					long? segmentId = DatabaseActions.GetSegmentId(conn, documentId, wordNumber.SaveToString());
					if (!segmentId.HasValue)
						continue;
					// The list fills in a fixed order: values first, then merges, then notes, each
					// ordered by Id. Rows on lines outside the selection are skipped. The
					// (SegmentId, LineId) index serves these lookups.
					List<InterlinearDocumentSegmentData> datas = result[wordNumber];
					using (var reader = conn.ExecuteReader("select LineId, Id, Value from SegmentData where SegmentId = @SegmentId order by Id;", "SegmentId", segmentId.Value))
					{
						while (reader.Read())
						{
							InterlinearDocumentLineInfo line;
							if (lines.TryGetValue((int) reader.GetInt64(0), out line))
								datas.Add(new InterlinearDocumentSegmentData(line, reader.GetInt64(1), reader.GetString(2)));
						}
					}
					using (var reader = conn.ExecuteReader("select LineId, StartSegmentWordNumber from MergedSegmentData where SegmentId = @SegmentId order by Id;", "SegmentId", segmentId.Value))
					{
						while (reader.Read())
						{
							InterlinearDocumentLineInfo line;
							if (lines.TryGetValue((int) reader.GetInt64(0), out line))
								datas.Add(new InterlinearDocumentSegmentData(line, InterlinearDatabaseUtility.LoadWordNumberReference(reader.GetString(1))));
						}
					}
					using (var reader = conn.ExecuteReader("select LineId, Id, Value from Notes where SegmentId = @SegmentId order by Id;", "SegmentId", segmentId.Value))
					{
						while (reader.Read())
						{
							InterlinearDocumentLineInfo line;
							if (lines.TryGetValue((int) reader.GetInt64(0), out line))
								datas.Add(new InterlinearDocumentSegmentData(line, reader.GetInt64(1), s_richTextSerializer.ReadRichTextFromXml(reader.GetString(2))));
						}
					}
				}
			}
			return result.ToDictionary(x => x.Key, x => x.Value.AsReadOnly()).AsReadOnly();
		}

		/// <summary>
		/// The lemmas the document gives the word on its lemma lines.
		/// </summary>
		internal ReadOnlyCollection<LemmaReference> GetLemmas(string externalId, WordNumberReference wordNumber)
		{
			// Reads SegmentData on the word's segment whose line has the lemma data type and is
			// not deleted. Values that do not load as a LemmaReference are dropped.
			long documentId = GetDocumentId(externalId);
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(@"
				select sd.Value
				from SegmentData sd join Segments s on sd.SegmentId = s.Id join Lines l on sd.LineId = l.Id
				where s.DocumentId = @DocumentId and s.WordNumber = @WordNumber and l.DataTypeName = @DataTypeName and not l.IsDeleted;
				", "DocumentId", documentId, "WordNumber", wordNumber.SaveToString(), "DataTypeName", s_lemmaDataType.Name))
			{
				return reader.ReadToEnd(record => s_lemmaDataType.TryLoadReference(record.GetString(0)) as LemmaReference).WhereNotNull().ToReadOnlyCollection();
			}
		}

		/// <summary>
		/// Fills the line with the given values, merges and notes, word by word (a word that already has data on the line
		/// keeps it), in one transaction, reporting the words done.
		/// </summary>
		internal IEnumerable<AsyncAction> DoFillWork(string externalId, int lineId, IEnumerable<InterlinearFillSegmentData> segmentDatas, IProgress<int> progress)
		{
			// This is an iterator that yields no actions: nothing below runs until the caller
			// first calls MoveNext, and then the whole fill runs at once. GroupBy keeps the order
			// in which each word first appears, and each group holds every entry for one word.
			long documentId = GetDocumentId(externalId);
			var wordNumberGroups = segmentDatas.GroupBy(x => x.WordNumber).Select(x => x.ToReadOnlyCollection()).ToList();
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// Progress counts words, not entries. For example, three words holding five
				// entries report 1, 2 and 3.
				int done = 0;
				foreach (var wordNumberGroup in wordNumberGroups)
				{
					// All words go through one open transaction, so no word is stored unless the
					// final commit succeeds.
					InsertFillSegmentDatas(conn, wordNumberGroup, documentId, lineId);
					if (progress != null)
						progress.Report(++done);
				}
				conn.CommitTransaction();
			}
			// x[0] always exists because GroupBy never creates empty groups. Listeners get one
			// event with every filled word, and only after the commit.
			RaiseSegmentsChanged(externalId, wordNumberGroups.Select(x => x[0].WordNumber).ToReadOnlyCollection());
			RaiseSyncRequested();
			yield break;
		}

		/// <summary>
		/// The check delegate compares this value with DatabaseInfo.Version, and the creation
		/// script writes it into new databases.
		/// </summary>
		private const int c_schemaVersion = 1;

		private IConnectorProvider m_database;
		private DocumentManager m_documentManager;
		/// <summary>
		/// Maps an external document id to the Documents row Id. Only LoadDocument writes to it,
		/// always under m_documentIdsLock.
		/// </summary>
		private readonly Dictionary<string, long> m_documentIds;
		private ReaderWriterLockSlim m_documentIdsLock;
		private bool m_isDocumentManagerDisposing;
		private readonly object m_isDocumentManagerDisposingLock;
		private readonly Scoped<bool> m_isDeletingDocumentInDocumentManager;
		private EventHandler oz;

		/// <summary>
		/// The tables of the database.
		/// </summary>
		private static class TableNames
		{
			public const string Documents = "Documents";

			/// <summary>
			/// The tables whose rows carry their own sync state, version, epoch and last upload.
			/// </summary>
			public static readonly ReadOnlyCollection<string> AllWithSyncColumns = new[] { "Documents", "Lines", "Segments", "Fragments", "Preferences" }.AsReadOnly();
		}

		private static partial class DatabaseActions
		{
			#region Documents

			/// <summary>
			/// This is a soft delete that keeps the row, with the version, epoch and sync state the
			/// caller passes in.
			/// </summary>
			public static void SetDocumentIsDeleted(IConnector conn, long documentId, long? version, int? epoch, SyncItemState syncState, string modifiedDate)
			{
				conn.ExecuteNonQuery(@"
					update Documents
					set IsDeleted = 1, LastUploadId = null, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate
					where Id = @Id;
					", "Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate, "Id", documentId);
			}

			/// <summary>
			/// Segment children are removed first, because their filter finds them through
			/// Segments: if Segments went first, the subquery would match nothing and leave those
			/// rows behind. Next come the document-level tables, and the Documents row is removed
			/// last.
			/// </summary>
			public static void DeleteDocumentAndAssociatedData(IConnector conn, long documentId)
			{
				foreach (string table in new[] { "SegmentData", "MergedSegmentData", "Notes" })
					conn.ExecuteNonQuery(StringUtility.FormatInvariant("delete from {0} where SegmentId in (select Id from Segments where DocumentId = @DocumentId);", table), "DocumentId", documentId);
				foreach (string table in new[] { "Segments", "Fragments", "Preferences", "Lines" })
					conn.ExecuteNonQuery(StringUtility.FormatInvariant("delete from {0} where DocumentId = @DocumentId;", table), "DocumentId", documentId);
				conn.ExecuteNonQuery("delete from Documents where Id = @Id;", "Id", documentId);
			}

			#endregion

			#region Lines

			/// <summary>
			/// SyncId is unique in Lines, so this finds at most one row. Null means no line has
			/// that sync id.
			/// </summary>
			public static int? GetLineId(IConnector conn, string syncId)
			{
				return (int?) conn.ExecuteScalar<long?>("select Id from Lines where SyncId = @SyncId limit 1;", "SyncId", syncId);
			}

			/// <summary>
			/// Returns every line of the document, including deleted lines and placeholders.
			/// </summary>
			public static ReadOnlyCollection<int> GetLineIds(IConnector conn, long documentId)
			{
				using (var reader = conn.ExecuteReader("select Id from Lines where DocumentId = @DocumentId;", "DocumentId", documentId))
					return reader.ReadToEnd(record => (int) record.GetInt64(0));
			}

			/// <summary>
			/// Writes a line with no sync id, not deleted, and with no version, epoch or extra
			/// JSON. The int? line ids widen to the long? parameters of the full overload.
			/// </summary>
			public static void InsertLine(IConnector conn, long documentId, SyncItemState syncState, string modifiedDate, string name, InterlinearLineKind kind,
				string language, string dataTypeName, string listValues, string glossSource, int? suggestLineId, string suggestResourceLineName,
				string suggestFoldings, string regex, bool? completeAllWords, int? completeLineId, string completeResourceLineName, int? completeOccurrenceCount,
				InterlinearCompleteOccurrenceKind? completeOccurrenceKind, string completeMatchQuery)
			{
				InsertLine(conn, documentId, null, false, null, null, syncState, modifiedDate, name, kind, language, dataTypeName, listValues, glossSource,
					suggestLineId, suggestResourceLineName, suggestFoldings, regex, completeAllWords, completeLineId, completeResourceLineName,
					completeOccurrenceCount, completeOccurrenceKind, completeMatchQuery, null);
			}

			public static void InsertLine(IConnector conn, long documentId, string syncId, bool isDeleted, long? version, int? epoch, SyncItemState syncState,
				string modifiedDate, string name, InterlinearLineKind kind, string language, string dataTypeName, string listValues, string glossSource,
				long? suggestLineId, string suggestResourceLineName, string suggestFoldings, string regex, bool? completeAllWords, long? completeLineId,
				string completeResourceLineName, int? completeOccurrenceCount, InterlinearCompleteOccurrenceKind? completeOccurrenceKind, string completeMatchQuery,
				string extraPropertiesJson)
			{
				conn.ExecuteNonQuery(@"
					insert into Lines (DocumentId, SyncId, IsDeleted, Version, Epoch, SyncState, ModifiedDate, Name, Kind, Language, DataTypeName, ListValues, GlossSource, Regex, SuggestLineId, SuggestResourceLineName, SuggestFoldings, CompleteAllWords, CompleteLineId, CompleteResourceLineName, CompleteOccurrenceCount, CompleteOccurrenceKind, CompleteMatchQuery, ExtraPropertiesJson)
					values (@DocumentId, @SyncId, @IsDeleted, @Version, @Epoch, @SyncState, @ModifiedDate, @Name, @Kind, @Language, @DataTypeName, @ListValues, @GlossSource, @Regex, @SuggestLineId, @SuggestResourceLineName, @SuggestFoldings, @CompleteAllWords, @CompleteLineId, @CompleteResourceLineName, @CompleteOccurrenceCount, @CompleteOccurrenceKind, @CompleteMatchQuery, @ExtraPropertiesJson);
					", "DocumentId", documentId, "SyncId", syncId, "IsDeleted", isDeleted, "Version", version, "Epoch", epoch, "SyncState", syncState,
					"ModifiedDate", modifiedDate, "Name", name, "Kind", (int) kind, "Language", language, "DataTypeName", dataTypeName, "ListValues", listValues,
					"GlossSource", glossSource, "Regex", regex, "SuggestLineId", suggestLineId, "SuggestResourceLineName", suggestResourceLineName,
					"SuggestFoldings", suggestFoldings, "CompleteAllWords", completeAllWords, "CompleteLineId", completeLineId,
					"CompleteResourceLineName", completeResourceLineName, "CompleteOccurrenceCount", completeOccurrenceCount,
					"CompleteOccurrenceKind", (int?) completeOccurrenceKind, "CompleteMatchQuery", completeMatchQuery, "ExtraPropertiesJson", extraPropertiesJson);
			}

			/// <summary>
			/// A row for a line a downloaded item names before the line's definition arrives; never submitted.
			/// </summary>
			public static int InsertPlaceholderLine(IConnector conn, long documentId, string syncId)
			{
				// Stores only the document, the sync id and the AwaitingDependency state. Name
				// stays null, which keeps the row out of GetLineInfos until an update fills it in.
				return (int) conn.ExecuteScalar<long>(@"
					insert into Lines (DocumentId, SyncId, SyncState, ModifiedDate)
					values (@DocumentId, @SyncId, @SyncState, @ModifiedDate);
					select last_insert_rowid();
					", "DocumentId", documentId, "SyncId", syncId, "SyncState", SyncItemState.AwaitingDependency, "ModifiedDate", DateTimeOffset.Now.ToIso8601());
			}

			/// <summary>
			/// The three reads keep the line's existing ExtraPropertiesJson, Version and Epoch,
			/// since the full overload overwrites every column. Passing false for isDeleted also
			/// revives a deleted line.
			/// </summary>
			public static void UpdateLineAndClearLastUploadId(IConnector conn, int lineId, SyncItemState syncState, string modifiedDate, string name, InterlinearLineKind kind,
				string language, string dataTypeName, string listValues, string glossSource, int? suggestLineId, string suggestResourceLineName,
				string suggestFoldings, string regex, bool? completeAllWords, int? completeLineId, string completeResourceLineName, int? completeOccurrenceCount,
				InterlinearCompleteOccurrenceKind? completeOccurrenceKind, string completeMatchQuery)
			{
				string extraPropertiesJson = conn.ExecuteScalar<string>("select ExtraPropertiesJson from Lines where Id = @Id;", "Id", lineId);
				long? version = conn.ExecuteScalar<long?>("select Version from Lines where Id = @Id;", "Id", lineId);
				int? epoch = (int?) conn.ExecuteScalar<long?>("select Epoch from Lines where Id = @Id;", "Id", lineId);
				UpdateLineAndClearLastUploadId(conn, lineId, false, version, epoch, syncState, modifiedDate, name, kind, language, dataTypeName, listValues,
					glossSource, suggestLineId, suggestResourceLineName, suggestFoldings, regex, completeAllWords, completeLineId, completeResourceLineName,
					completeOccurrenceCount, completeOccurrenceKind, completeMatchQuery, extraPropertiesJson);
			}

			public static void UpdateLineAndClearLastUploadId(IConnector conn, int lineId, bool isDeleted, long? version, int? epoch, SyncItemState syncState,
				string modifiedDate, string name, InterlinearLineKind kind, string language, string dataTypeName, string listValues, string glossSource,
				long? suggestLineId, string suggestResourceLineName, string suggestFoldings, string regex, bool? completeAllWords, long? completeLineId,
				string completeResourceLineName, int? completeOccurrenceCount, InterlinearCompleteOccurrenceKind? completeOccurrenceKind, string completeMatchQuery,
				string extraPropertiesJson)
			{
				// Every column is written, so a caller of this overload must pass the current
				// value of any field it means to keep.
				conn.ExecuteNonQuery(@"
					update Lines
					set LastUploadId = null, IsDeleted = @IsDeleted, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate, Name = @Name, Kind = @Kind, Language = @Language, DataTypeName = @DataTypeName, ListValues = @ListValues, GlossSource = @GlossSource, Regex = @Regex, SuggestLineId = @SuggestLineId, SuggestResourceLineName = @SuggestResourceLineName, SuggestFoldings = @SuggestFoldings, CompleteAllWords = @CompleteAllWords, CompleteLineId = @CompleteLineId, CompleteResourceLineName = @CompleteResourceLineName, CompleteOccurrenceCount = @CompleteOccurrenceCount, CompleteOccurrenceKind = @CompleteOccurrenceKind, CompleteMatchQuery = @CompleteMatchQuery, ExtraPropertiesJson = @ExtraPropertiesJson
					where Id = @Id;
					", "IsDeleted", isDeleted, "Version", version, "Epoch", epoch, "SyncState", syncState,
					"ModifiedDate", modifiedDate, "Name", name, "Kind", (int) kind, "Language", language, "DataTypeName", dataTypeName, "ListValues", listValues,
					"GlossSource", glossSource, "Regex", regex, "SuggestLineId", suggestLineId, "SuggestResourceLineName", suggestResourceLineName,
					"SuggestFoldings", suggestFoldings, "CompleteAllWords", completeAllWords, "CompleteLineId", completeLineId,
					"CompleteResourceLineName", completeResourceLineName, "CompleteOccurrenceCount", completeOccurrenceCount,
					"CompleteOccurrenceKind", (int?) completeOccurrenceKind, "CompleteMatchQuery", completeMatchQuery, "ExtraPropertiesJson", extraPropertiesJson,
					"Id", lineId);
			}

			/// <summary>
			/// Soft-deletes the line and leaves Version and Epoch as they are, unlike the overload
			/// below.
			/// </summary>
			public static void SetLineIsDeletedAndClearLastUploadId(IConnector conn, int lineId, SyncItemState syncState, string modifiedDate)
			{
				conn.ExecuteNonQuery("update Lines set IsDeleted = 1, LastUploadId = null, SyncState = @SyncState, ModifiedDate = @ModifiedDate where Id = @Id;",
					"SyncState", syncState, "ModifiedDate", modifiedDate, "Id", lineId);
			}

			/// <summary>
			/// The same soft delete, but it also writes the version and epoch it is given.
			/// </summary>
			public static void SetLineIsDeletedAndClearLastUploadId(IConnector conn, int lineId, long? version, int? epoch, SyncItemState syncState, string modifiedDate)
			{
				conn.ExecuteNonQuery("update Lines set IsDeleted = 1, LastUploadId = null, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate where Id = @Id;",
					"Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate, "Id", lineId);
			}

			#endregion

			#region Segments

			/// <summary>
			/// Does not filter on IsDeleted, so a soft-deleted segment is found too, and callers
			/// reuse its row.
			/// </summary>
			public static long? GetSegmentId(IConnector conn, long documentId, string wordNumber)
			{
				return conn.ExecuteScalar<long?>("select Id from Segments where DocumentId = @DocumentId and WordNumber = @WordNumber limit 1;",
					"DocumentId", documentId, "WordNumber", wordNumber);
			}

			/// <summary>
			/// A segment with no version, epoch or extra JSON.
			/// </summary>
			public static long InsertSegment(IConnector conn, long documentId, string wordNumber, SyncItemState syncState, string modifiedDate)
			{
				return InsertSegment(conn, documentId, wordNumber, null, null, syncState, modifiedDate, null);
			}

			public static long InsertSegment(IConnector conn, long documentId, string wordNumber, long? version, int? epoch, SyncItemState syncState, string modifiedDate, string extraPropertiesJson)
			{
				// Returns the new row id using last_insert_rowid() in the same command. A second
				// insert for the same (DocumentId, WordNumber) would break the unique key.
				return conn.ExecuteScalar<long>(@"
					insert into Segments (DocumentId, WordNumber, Version, Epoch, SyncState, ModifiedDate, ExtraPropertiesJson)
					values (@DocumentId, @WordNumber, @Version, @Epoch, @SyncState, @ModifiedDate, @ExtraPropertiesJson);
					select last_insert_rowid();
					", "DocumentId", documentId, "WordNumber", wordNumber, "Version", version, "Epoch", epoch, "SyncState", syncState,
					"ModifiedDate", modifiedDate, "ExtraPropertiesJson", extraPropertiesJson);
			}

			/// <summary>
			/// Setting IsDeleted = 0 revives the segment, and clearing LastUploadId marks it
			/// changed again.
			/// </summary>
			public static void UpdateSegmentAndClearLastUploadId(IConnector conn, long segmentId, SyncItemState syncState, string modifiedDate)
			{
				conn.ExecuteNonQuery("update Segments set IsDeleted = 0, LastUploadId = null, SyncState = @SyncState, ModifiedDate = @ModifiedDate where Id = @Id;",
					"SyncState", syncState, "ModifiedDate", modifiedDate, "Id", segmentId);
			}

			public static void UpdateSegmentAndClearLastUploadId(IConnector conn, long segmentId, long? version, int? epoch, SyncItemState syncState, string modifiedDate, string extraPropertiesJson)
			{
				conn.ExecuteNonQuery(@"
					update Segments
					set IsDeleted = 0, LastUploadId = null, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate, ExtraPropertiesJson = @ExtraPropertiesJson
					where Id = @Id;
					", "Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate, "ExtraPropertiesJson", extraPropertiesJson, "Id", segmentId);
			}

			/// <summary>
			/// The child rows go before the segment row, because they are found only through
			/// SegmentId.
			/// </summary>
			public static void DeleteSegmentAndAssociatedData(IConnector conn, long segmentId)
			{
				foreach (string table in new[] { "SegmentData", "MergedSegmentData", "Notes" })
					conn.ExecuteNonQuery(StringUtility.FormatInvariant("delete from {0} where SegmentId = @SegmentId;", table), "SegmentId", segmentId);
				conn.ExecuteNonQuery("delete from Segments where Id = @Id;", "Id", segmentId);
			}

			#endregion

			#region Segment data, merges and notes

			/// <summary>
			/// Returns the new SegmentData id. FoldedValue is stored next to Value, and the
			/// (LineId, Value) index serves lookups by value on a line.
			/// </summary>
			public static long InsertSegmentData(IConnector conn, long segmentId, int lineId, string value, string foldedValue)
			{
				return conn.ExecuteScalar<long>(@"
					insert into SegmentData (SegmentId, LineId, Value, FoldedValue) values (@SegmentId, @LineId, @Value, @FoldedValue);
					select last_insert_rowid();
					", "SegmentId", segmentId, "LineId", lineId, "Value", value, "FoldedValue", foldedValue);
			}

			/// <summary>
			/// Null when no SegmentData row has that id.
			/// </summary>
			public static long? GetSegmentIdForSegmentData(IConnector conn, long segmentDataId)
			{
				return conn.ExecuteScalar<long?>("select SegmentId from SegmentData where Id = @Id limit 1;", "Id", segmentDataId);
			}

			public static void UpdateSegmentData(IConnector conn, long segmentDataId, string value, string foldedValue)
			{
				conn.ExecuteNonQuery("update SegmentData set Value = @Value, FoldedValue = @FoldedValue where Id = @Id;", "Value", value, "FoldedValue", foldedValue, "Id", segmentDataId);
			}

			public static void DeleteSegmentData(IConnector conn, long segmentDataId)
			{
				conn.ExecuteNonQuery("delete from SegmentData where Id = @Id;", "Id", segmentDataId);
			}

			/// <summary>
			/// Removes every value the segment has on the line, which can be zero rows or several.
			/// </summary>
			public static void DeleteSegmentDatas(IConnector conn, long segmentId, int lineId)
			{
				conn.ExecuteNonQuery("delete from SegmentData where SegmentId = @SegmentId and LineId = @LineId;", "SegmentId", segmentId, "LineId", lineId);
			}

			public static void InsertMergedSegmentData(IConnector conn, long segmentId, int lineId, string startSegmentWordNumber)
			{
				conn.ExecuteNonQuery("insert into MergedSegmentData (SegmentId, LineId, StartSegmentWordNumber) values (@SegmentId, @LineId, @StartSegmentWordNumber);",
					"SegmentId", segmentId, "LineId", lineId, "StartSegmentWordNumber", startSegmentWordNumber);
			}

			public static void UpdateMergedSegmentData(IConnector conn, long mergedSegmentDataId, string startSegmentWordNumber)
			{
				conn.ExecuteNonQuery("update MergedSegmentData set StartSegmentWordNumber = @StartSegmentWordNumber where Id = @Id;",
					"StartSegmentWordNumber", startSegmentWordNumber, "Id", mergedSegmentDataId);
			}

			public static void DeleteMergedSegmentData(IConnector conn, long mergedSegmentDataId)
			{
				conn.ExecuteNonQuery("delete from MergedSegmentData where Id = @Id;", "Id", mergedSegmentDataId);
			}

			/// <summary>
			/// Removes all merges of the segment on the line. The overload above removes a single
			/// merge by its own id.
			/// </summary>
			public static void DeleteMergedSegmentData(IConnector conn, long segmentId, int lineId)
			{
				conn.ExecuteNonQuery("delete from MergedSegmentData where SegmentId = @SegmentId and LineId = @LineId;", "SegmentId", segmentId, "LineId", lineId);
			}

			public static void InsertNote(IConnector conn, long segmentId, int lineId, string value)
			{
				conn.ExecuteNonQuery("insert into Notes (SegmentId, LineId, Value) values (@SegmentId, @LineId, @Value);", "SegmentId", segmentId, "LineId", lineId, "Value", value);
			}

			/// <summary>
			/// Null when no note has that id.
			/// </summary>
			public static long? GetSegmentIdForNote(IConnector conn, long noteId)
			{
				return conn.ExecuteScalar<long?>("select SegmentId from Notes where Id = @Id limit 1;", "Id", noteId);
			}

			public static void UpdateNote(IConnector conn, long noteId, string value)
			{
				conn.ExecuteNonQuery("update Notes set Value = @Value where Id = @Id;", "Value", value, "Id", noteId);
			}

			public static void DeleteNote(IConnector conn, long noteId)
			{
				conn.ExecuteNonQuery("delete from Notes where Id = @Id;", "Id", noteId);
			}

			/// <summary>
			/// Removes all notes of the segment on the line, while DeleteNote(conn, noteId) removes
			/// a single note.
			/// </summary>
			public static void DeleteNote(IConnector conn, long segmentId, int lineId)
			{
				conn.ExecuteNonQuery("delete from Notes where SegmentId = @SegmentId and LineId = @LineId;", "SegmentId", segmentId, "LineId", lineId);
			}

			#endregion

			#region Fragments

			/// <summary>
			/// Does not filter on IsDeleted, so a soft-deleted fragment is found too.
			/// </summary>
			public static long? GetFragmentId(IConnector conn, long documentId, string firstWordNumber)
			{
				return conn.ExecuteScalar<long?>("select Id from Fragments where DocumentId = @DocumentId and FirstWordNumber = @FirstWordNumber limit 1;",
					"DocumentId", documentId, "FirstWordNumber", firstWordNumber);
			}

			/// <summary>
			/// The unique (DocumentId, FirstWordNumber) key means callers look up GetFragmentId
			/// first and update instead when a row exists.
			/// </summary>
			public static void InsertFragment(IConnector conn, long documentId, string firstWordNumber, long? version, int? epoch, SyncItemState syncState, string modifiedDate,
				InterlinearStatus status, string translation, string extraPropertiesJson)
			{
				conn.ExecuteNonQuery(@"
					insert into Fragments (DocumentId, FirstWordNumber, Version, Epoch, SyncState, ModifiedDate, Status, Translation, ExtraPropertiesJson)
					values (@DocumentId, @FirstWordNumber, @Version, @Epoch, @SyncState, @ModifiedDate, @Status, @Translation, @ExtraPropertiesJson);
					", "DocumentId", documentId, "FirstWordNumber", firstWordNumber, "Version", version, "Epoch", epoch, "SyncState", syncState,
					"ModifiedDate", modifiedDate, "Status", (int) status, "Translation", translation, "ExtraPropertiesJson", extraPropertiesJson);
			}

			/// <summary>
			/// Writes every column and sets IsDeleted = 0, so it revives a deleted fragment and
			/// replaces Status, Translation and ExtraPropertiesJson together.
			/// </summary>
			public static void UpdateFragmentAndClearLastUploadId(IConnector conn, long fragmentId, long? version, int? epoch, SyncItemState syncState, string modifiedDate,
				InterlinearStatus status, string translation, string extraPropertiesJson)
			{
				conn.ExecuteNonQuery(@"
					update Fragments
					set IsDeleted = 0, LastUploadId = null, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate, Status = @Status, Translation = @Translation, ExtraPropertiesJson = @ExtraPropertiesJson
					where Id = @Id;
					", "Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate, "Status", (int) status,
					"Translation", translation, "ExtraPropertiesJson", extraPropertiesJson, "Id", fragmentId);
			}

			public static void DeleteFragment(IConnector conn, long fragmentId)
			{
				conn.ExecuteNonQuery("delete from Fragments where Id = @Id;", "Id", fragmentId);
			}

			#endregion

			#region Preferences

			/// <summary>
			/// Returns the row even when it is soft-deleted. DocumentId is unique in Preferences,
			/// so there is at most one.
			/// </summary>
			public static long? GetPreferencesId(IConnector conn, long documentId)
			{
				return conn.ExecuteScalar<long?>("select Id from Preferences where DocumentId = @DocumentId limit 1;", "DocumentId", documentId);
			}

			public static void InsertPreferences(IConnector conn, long documentId, long? version, int? epoch, SyncItemState syncState, string modifiedDate, string value, string extraPropertiesJson)
			{
				conn.ExecuteNonQuery(@"
					insert into Preferences (DocumentId, Version, Epoch, SyncState, ModifiedDate, Value, ExtraPropertiesJson)
					values (@DocumentId, @Version, @Epoch, @SyncState, @ModifiedDate, @Value, @ExtraPropertiesJson);
					", "DocumentId", documentId, "Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate,
					"Value", value, "ExtraPropertiesJson", extraPropertiesJson);
			}

			/// <summary>
			/// Writes every column and sets IsDeleted = 0, replacing Value and ExtraPropertiesJson
			/// together.
			/// </summary>
			public static void UpdatePreferencesAndClearLastUploadId(IConnector conn, long preferencesId, long? version, int? epoch, SyncItemState syncState, string modifiedDate, string value, string extraPropertiesJson)
			{
				conn.ExecuteNonQuery(@"
					update Preferences
					set IsDeleted = 0, LastUploadId = null, Version = @Version, Epoch = @Epoch, SyncState = @SyncState, ModifiedDate = @ModifiedDate, Value = @Value, ExtraPropertiesJson = @ExtraPropertiesJson
					where Id = @Id;
					", "Version", version, "Epoch", epoch, "SyncState", syncState, "ModifiedDate", modifiedDate, "Value", value,
					"ExtraPropertiesJson", extraPropertiesJson, "Id", preferencesId);
			}

			/// <summary>
			/// This is a hard delete that removes the row instead of marking it deleted.
			/// </summary>
			public static void DeletePreferences(IConnector conn, long documentId)
			{
				conn.ExecuteNonQuery("delete from Preferences where DocumentId = @DocumentId;", "DocumentId", documentId);
			}

			#endregion
		}
	}
}
