/*
 * Persists the client side of facility sync in SQLite: per-item sync states, upload records, sync
 * properties, cached word number sets and reference sort keys. An item in a document moves from
 * Submitting to Submitted when StoreUploadAsync records an upload and stamps the upload id on it.
 * TryMarkItemAsSyncedAsync then confirms it as Synced only if that same upload id is still stamped
 * on it. DeleteUploadAsync instead returns it to Modified. Most methods open their own connector
 * and wrap writes in a transaction. The pending word number sets are shared under a lock, and the
 * data type preferences and book-order SQL are loaded once behind a semaphore.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using static Torbevex.NotesApi.v1.NotesApiUtility;

namespace Torbevex.NotesApi.ClientData
{
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository
	{
		/// <summary>
		/// Confirms one item only when it is still Submitted under successUploadId; a null
		/// successUploadId matches only a null LastUploadId. It returns false before any write when
		/// the row is missing or was already reverted or resubmitted.
		/// </summary>
		public async Task<bool> TryMarkItemAsSyncedAsync(string syncId, long revisionNumber, int epoch, string? successUploadId, CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			using var transaction = connector.BeginTransaction();

			var syncItemId = SyncId.Parse(syncId);

			var syncItemRecord = connector.QueryFirstOrDefault<SyncItemRecord>($@"
					select {s_syncItemColumnsSql}
					from SyncItems s
					where SyncDocId = @SyncDocId and Kind = @Kind;",
				("SyncDocId", syncItemId.DocId), (nameof(syncItemId.Kind), syncItemId.Kind));

			if (syncItemRecord == null || syncItemRecord.SyncState != (int) FacilitySyncState.Submitted ||
			    syncItemRecord.LastUploadId != successUploadId)
				return false;

			// Clearing LastUploadId detaches the row from the upload, so a later DeleteUploadAsync
			// for the same upload id no longer reverts it.
			connector.Execute($@"
					update SyncItems set
						LastUploadId = null,
						RevisionNumber = @RevisionNumber,
						Epoch = @Epoch,
						SyncState = @SyncState
					where SyncItemId = @SyncItemId;",
				("RevisionNumber", revisionNumber), ("Epoch", epoch), (nameof(SyncItemRecord.SyncState), (int) FacilitySyncState.Synced), (nameof(syncItemRecord.SyncItemId), syncItemRecord.SyncItemId));

			// The sync item document is deleted if the item is a sync doc and _all_ items in the doc are deleted and synced.
			long? noteId = null;
			long? notebookId = null;
			string noteOrNotebookIdField;
			IReadOnlyList<SyncItemRecord> itemsInDoc;

			// Picks the column that groups every item of the same document; any other document
			// kind throws before the commit.
			switch (syncItemId.DocKind)
			{
			case SyncDocKind.Note:
				noteId = syncItemRecord.NoteId!.Value;
				noteOrNotebookIdField = "NoteId";
				break;
			case SyncDocKind.Notebook:
				notebookId = syncItemRecord.NotebookId!.Value;
				noteOrNotebookIdField = "NotebookId";
				break;
			default:
				throw new InvalidOperationException($"Unexpected document kind: {syncItemId.DocKind}");
			}

			// The row updated above is read back inside the same transaction, so it already counts
			// as Synced in the check below.
			itemsInDoc = connector.Query<SyncItemRecord>($@"
					select {s_syncItemColumnsSql}
					from SyncItems s
					where {noteOrNotebookIdField} = @{noteOrNotebookIdField};", (noteOrNotebookIdField, noteId ?? (object?) notebookId));
			// True only when the document has exactly one Note or Notebook item and that item is
			// deleted; SingleOrDefault throws if there are two.
			var isNoteOrNotebook = itemsInDoc.SingleOrDefault(item => item.Kind == SyncItemKind.Note || item.Kind == SyncItemKind.Notebook)?.IsDeleted ?? false;

			// A deleted note or notebook is purged completely: all its sync rows and its Notes or
			// Notebooks row go, but only once every item in the document is Synced.
			if (isNoteOrNotebook &&
			    itemsInDoc.All(item => item.SyncState == (int) FacilitySyncState.Synced))
			{
				// The ids are written into the SQL text in invariant form, so the statement text
				// differs with each set of items.
				connector.ExecuteNoCache($@"
						delete from SyncItems
						where SyncItemId in ({StringUtility.Join(itemsInDoc.Select(x => InvariantConvert.ToInvariantString(x.SyncItemId)), ", ")});");

				if (noteId != null)
					connector.Execute(@"
							delete from Notes
							where NoteId = @NoteId;", ("NoteId", noteId.Value));
				else
					connector.Execute(@"
							delete from Notebooks
							where NotebookId = @NotebookId;", ("NotebookId", notebookId!.Value));
			}
			else if (syncItemRecord.Kind != SyncItemKind.Note &&
			         syncItemRecord.Kind != SyncItemKind.Notebook &&
			         syncItemRecord.IsDeleted)
			{
				// A deleted child item that is neither a note nor a notebook drops only its own
				// row once synced, while the document's other rows stay.
				connector.Execute($@"
						delete from SyncItems
						where SyncItemId = @{nameof(SyncItemRecord.SyncItemId)};", (nameof(SyncItemRecord.SyncItemId), syncItemRecord.SyncItemId));
			}

			transaction.CommitTransaction();
			return true;
		}

		/// <summary>
		/// Returns true when no row has a state other than Synced, which includes an empty
		/// SyncItems table.
		/// </summary>
		public async Task<bool> IsFullySyncedAsync(CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			return connector.QueryFirstOrDefault<long?>(@"
				select SyncItemId
				from SyncItems
				where SyncState != @Synced
				limit 1;", ("Synced", (int) FacilitySyncState.Synced)) == null;
		}

		public async Task SyncFinishedAsync(CancellationToken cancellationToken)
		{
			// Update the IsSyncing flag. Note that it's possible for new syncing notes/notebooks to be inserted while we're doing this,
			// in which case we'll end up with stale SyncingNotes/SyncingNotebooks rows. This doesn't really harm anything.
			using var connector = OpenConnector();

			// Checks both queue tables with a single-row query, so no transaction is opened when
			// there is nothing to clear.
			var anyItems = connector.QueryFirstOrDefault<long?>(@"select NoteId from SyncingNotes union all select NotebookId from SyncingNotebooks limit 1;") != null;
			if (!anyItems)
				return;

			using var transaction = connector.BeginTransaction();

			// The flags are reset before the queue rows are deleted, because the update subqueries
			// read those rows.
			connector.Execute(@"
				update Notes set IsSyncing = 0 where NoteId in (select NoteId from SyncingNotes);
				update Notebooks set IsSyncing = 0 where NotebookId in (select NotebookId from SyncingNotebooks);
				delete from SyncingNotes;
				delete from SyncingNotebooks;");

			transaction.CommitTransaction();
		}

		public async Task StoreUploadAsync(string uploadId, IEnumerable<string> syncIds, DateTime utcDateTime, CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			using var transaction = connector.BeginTransaction();

			// The upload row is inserted in the same transaction as the state changes, so both are
			// committed or neither is.
			connector.Execute($@"
					insert into SyncUploads (UploadId, UtcDateTime)
					values (@UploadId, @UtcDateTime);", ("UploadId", uploadId), ("UtcDateTime", RenderDateTime(utcDateTime)))
				;

			foreach (var sync in syncIds.Select(SyncId.Parse))
			{
				// A cancellation thrown here leaves the transaction uncommitted.
				cancellationToken.ThrowIfCancellationRequested();

				// Mark all items modified in the document as submitted.
				string clause;
				// The null check on NoteId or NotebookId limits the SyncDocId match to items of
				// the parsed document kind.
				if (sync.DocKind == SyncDocKind.Note)
					clause = "NoteId is not null";
				else if (sync.DocKind == SyncDocKind.Notebook)
					clause = "NotebookId is not null";
				else
					throw new InvalidOperationException("Unexpected DocKind.");

				// Only items still in Submitting move to Submitted, and items in any other state
				// are left alone.
				connector.Execute($@"
						update SyncItems
						set LastUploadId = @UploadId, SyncState = @SyncStateSubmitted
						where SyncState = @SyncStateSubmitting and {clause} and SyncDocId = @SyncDocId;",
					("UploadId", uploadId), ("UtcDateTime", RenderDateTime(utcDateTime)), ("SyncDocId", sync.DocId), ("SyncStateSubmitted", (int) FacilitySyncState.Submitted),
					("SyncStateSubmitting", (int) FacilitySyncState.Submitting));
			}

			transaction.CommitTransaction();
		}

		/// <summary>
		/// Undoes an upload: the upload record goes, and only items still Submitted under it return
		/// to Modified. Items already confirmed have a null LastUploadId and are not touched.
		/// </summary>
		public async Task DeleteUploadAsync(string uploadId, CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			using var transaction = connector.BeginTransaction();

			connector.Execute($@"
					delete from SyncUploads
					where UploadId = @UploadId;

					update SyncItems set
						LastUploadId = null,
						SyncState = @SyncStateModified
					where LastUploadId = @UploadId and SyncState = @SyncStateSubmitted;", ("UploadId", uploadId),
				("SyncStateModified", (int) FacilitySyncState.Modified), ("SyncStateSubmitted", (int) FacilitySyncState.Submitted));

			transaction.CommitTransaction();
		}

		/// <summary>
		/// A null cutoff returns every upload id. Otherwise rows are filtered in memory by ordinal
		/// comparison of the rendered date strings, which matches time order only if RenderDateTime
		/// output sorts chronologically.
		/// </summary>
		public async Task<IReadOnlyList<string>> GetUploadIdsAsync(DateTime? olderThanUtcDateTime, CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			var records = connector.Enumerate<SyncUploadRecord>($@"
				select SyncUploadId, UploadId, UtcDateTime
				from SyncUploads;");

			if (olderThanUtcDateTime != null)
			{
				var utcDateTime = RenderDateTime(olderThanUtcDateTime.Value);
				records = records.Where(record => string.CompareOrdinal(record.UtcDateTime, utcDateTime) < 0).ToList();
			}

			return records.Select(record => record.UploadId).ToList();
		}

		/// <summary>
		/// Keys are the enum member name, and the method returns null when no value has been stored
		/// for that key.
		/// </summary>
		public async Task<string?> GetPropertyAsync(FacilitySyncClientProperty property, CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			return connector.QueryFirstOrDefault<string>($@"
				select Value
				from SyncProperties
				where Key = @Key;", ("Key", property.ToString()));
		}

		/// <summary>
		/// Updates the row first and inserts it when no row was affected, within one transaction.
		/// </summary>
		public async Task SetPropertyAsync(FacilitySyncClientProperty property, string value, CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			using var transaction = connector.BeginTransaction();

			if (connector.Execute($@"
					update SyncProperties
					set Value = @Value
					where Key = @Key;", ("Value", value), ("Key", property.ToString())) == 0)
			{
				connector.Execute($@"
						insert into SyncProperties (Key, Value)
						values (@Key, @Value);", ("Value", value), ("Key", property.ToString()));
			}

			transaction.CommitTransaction();
		}

		/// <summary>
		/// Entries are copied and cleared under the lock, so other threads can keep adding while
		/// the database is written.
		/// </summary>
		public async Task SaveCacheAsync(CancellationToken cancellationToken)
		{
			List<KeyValuePair<(long resourceVersionId, int offset, int pastEnd), WordNumberSet>> newCaches;
			lock (m_wordNumberSetsToCache)
			{
				newCaches = m_wordNumberSetsToCache.ToList();
				m_wordNumberSetsToCache.Clear();
			}

			using var connector = OpenConnector();
			using var transaction = connector.BeginTransaction();

			foreach (var cache in newCaches)
			{
				// Sets above c_maxCachedWordNumberCount keep their count but get null bytes; an
				// empty serialization is also stored as null.
				byte[]? bytes = null;

				// Do not cache Word Numbers of ranges that exceed max allowed.
				if (cache.Value.Count <= c_maxCachedWordNumberCount)
				{
					bytes = cache.Value.Save();
				}

				// This is an update only, so a range with no matching NoteAnchorTextRanges row is
				// not written.
				connector.Execute(@"
						update NoteAnchorTextRanges
						set WordNumberCount = @WordNumberCount, WordNumbers = @WordNumbers
						where ResourceVersionId = @ResourceVersionId and Offset = @Offset and PastEnd = @PastEnd;",
					("ResourceVersionId", cache.Key.resourceVersionId), ("Offset", cache.Key.offset), ("PastEnd", cache.Key.pastEnd), ("WordNumberCount", cache.Value.Count), ("WordNumbers", bytes is null || bytes.Length == 0 ? null : bytes.ToArray()));
			}

			transaction.CommitTransaction();
		}

		/// <summary>
		/// Replaces the update queue with one row per note, each with the value 1 in its second
		/// column.
		/// </summary>
		public async Task AllAnchorsNeedUpdateAsync(CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			using var transaction = connector.BeginTransaction();

			connector.Execute(@"
					delete from NeedsAnchorUpdateNotes;

					insert into NeedsAnchorUpdateNotes
					select NoteId, 1 from Notes;");

			transaction.CommitTransaction();
		}

		/// <summary>
		/// Recomputes every reference sort key when the ';'-joined type list differs from the
		/// stored one; for example ["a","b"] is stored as "a;b". It returns with no writes when the
		/// lists match, and QueryFirst throws if BibleDataTypeInfo is empty.
		/// </summary>
		public async Task ResetReferenceSortKeysAsync(IReadOnlyList<string> bibleDataTypes, CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			using var transaction = connector.BeginTransaction();

			var newBibleDataTypeNames = string.Join(";", bibleDataTypes);
			var previousBibleDataTypeNames = connector.QueryFirst<string>(@"select BibleDataTypeNames from BibleDataTypeInfo limit 1;");

			if (previousBibleDataTypeNames == newBibleDataTypeNames)
				return;

			var stopwatch = Stopwatch.StartNew();
			Log.Info("Bible data types changed; updating sort keys. (new={0} old={1})", newBibleDataTypeNames, previousBibleDataTypeNames);

			// Each reference awaits the library service before its row, keyed by NoteId and
			// AnchorIndex, is updated.
			foreach (var record in connector.Query<(long NoteId, int AnchorIndex, string Reference)>("select NoteId, AnchorIndex, Reference from NoteAnchorFacetReferences;"))
			{
				var sortKey = await m_digitalLibraryService.GetReferenceSortKeyAsync(record.Reference, bibleDataTypes, cancellationToken).ConfigureAwait(false);
				connector.Execute($@"update NoteAnchorFacetReferences set SortKey = @SortKey where NoteId = @{nameof(record.NoteId)} and AnchorIndex = @{nameof(record.AnchorIndex)};",
					(nameof(record.NoteId), record.NoteId), (nameof(record.AnchorIndex), record.AnchorIndex), ("SortKey", sortKey));
			}

			// The names are stored last, so a failure before the commit keeps the old names and
			// the next call repeats the work.
			connector.Execute(@"update BibleDataTypeInfo set BibleDataTypeNames = @BibleDataTypeNames;", ("BibleDataTypeNames", newBibleDataTypeNames));

			transaction.CommitTransaction();

			Log.Info("Reference sort keys updated. ({0}ms)", stopwatch.ElapsedMilliseconds);
		}

		/// <summary>
		/// Lists distinct resources of notes that are live, not syncing, not trashed and labelled,
		/// and that sit in no notebook (empty id) or in a live notebook.
		/// </summary>
		public async Task<IReadOnlyList<string>> GetResourceIdsWithLabels(CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			var resourceIds = connector.Query<string>(@"
				select distinct r.ResourceId
				from Notes n
				join ResourceIds r on r.ResourceIdId = n.AnchorResourceIdId
				where n.IsDeleted = 0 and
					n.IsSyncing = 0 and
					n.IsTrashed = 0 and
					n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0) and
					n.LabelsJson is not null;
				");
			return resourceIds;
		}

		/// <summary>
		/// Double-checked loading: the fast path skips the semaphore, and the check is repeated
		/// after the wait so that concurrent callers load only once.
		/// </summary>
		async Task VerifyDataTypePreferencesAsync(DbConnector connector, CancellationToken cancellationToken)
		{
			if (m_dataTypePreferences != null && m_bibleBookOrderSql != null)
				return;

			await m_bibleDataTypeNamesSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
			using var scope = Scope.Create(() => m_bibleDataTypeNamesSemaphore.Release());

			if (m_dataTypePreferences != null && m_bibleBookOrderSql != null)
				return;

			// The fast path needs both fields, so callers keep waiting or loading until
			// m_bibleBookOrderSql is set.
			m_dataTypePreferences = await m_digitalLibraryService.GetDataTypePreferencesAsync(cancellationToken).ConfigureAwait(false);

			await ResetReferenceSortKeysAsync(m_dataTypePreferences.BibleDataTypes, cancellationToken).ConfigureAwait(false);

			m_bibleBookOrderSql = "fr.BibleBook";

			// With BibleBooks [3,1] the maximum is 3, the distinct list is [3,1,2], and the SQL
			// becomes "case fr.BibleBook when 3 then 1 when 1 then 2 when 2 then 3 else
			// fr.BibleBook end".
			if (m_dataTypePreferences.BibleBooks.Count != 0)
			{
				var maxBibleBook = m_dataTypePreferences.BibleBooks.Max();
				// Books at or above 1000 fail here.
				Verify.IsTrue(maxBibleBook < 1000);

				// Add all Bible books in case the library doesn't include some books (i.e. a modern translation that doesn't include the Apocrypha).
				var bibleBooks = m_dataTypePreferences.BibleBooks.Concat(Enumerable.Range(1, maxBibleBook)).Distinct().ToList();

				// Add one to make the Bible books one-based, as they are used for sorting.
				m_bibleBookOrderSql = $@"case fr.BibleBook {string.Join(" ", bibleBooks.Select((x, i) => $"when {x} then {i + 1}"))} else fr.BibleBook end";
			}
		}

		/// <summary>
		/// True only when the service returns an entry for resourceId and that entry has at least
		/// one corpus.
		/// </summary>
		public async Task<bool> SupportsCorrespondingAsync(string resourceId, CancellationToken cancellationToken) =>
			(await m_digitalLibraryService.GetWordNumberCorporaAsync(new[] { resourceId }, cancellationToken).ConfigureAwait(false)).TryGetValue(resourceId, out var wordNumberCorpora) &&
			wordNumberCorpora.Count != 0;

		public event EventHandler<FacilitySyncItemChangeEventArgs>? ItemChanged;
		public event EventHandler? AnchorsUpdated;
		public event EventHandler? NeedsCacheSave;

		/// <summary>
		/// Nulling m_whenDisposed means the callback runs on the first Dispose only, while the
		/// milestones cache is disposed on every call.
		/// </summary>
		public void Dispose()
		{
			m_milestonesCache.Dispose();
			m_whenDisposed?.Invoke();
			m_whenDisposed = null;
		}

		/// <summary>
		/// Gets the current version of the database from an open DBConnector.
		/// </summary>
		/// <remarks>Handy for unit-tests and db migrators.</remarks>
		/// <param name="connector">An open connection to the DB.</param>
		/// <returns>The current version of the database.</returns>
		public static int GetCurrentDatabaseVersion(DbConnector connector) =>
			connector.QueryFirstOrDefault<int>(@"select Version from Info;");

		/// <summary>
		/// Every connector comes from the injected factory, and callers dispose it through using.
		/// </summary>
		DbConnector OpenConnector() => m_openConnector();
	}
}
