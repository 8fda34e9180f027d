/*
 * Links local SQLite notebook and note rows to the SyncItems rows that a sync engine uploads and
 * downloads. A SyncItems row whose SyncDocId is null has no server document yet.
 * GetNeededSyncItemsAsync lists such rows under keys made of a prefix plus the local row ID. After
 * upload, UpdateNeededSyncItemsAsync writes the assigned document IDs back using those same keys.
 * Rows that have a document ID are moved to Uploading by GatherItemsToSubmitAsync and can be read
 * by GetRequestedItemsAsync or listed as download failures. Methods that use the database open
 * their own connector, and those that write do so inside one transaction committed at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Notes client repository.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IDisposable
	{
		/// <summary>
		/// Starts a read-write unit of work.
		/// </summary>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The unit of work.</returns>
		public async Task<INotesCommonUnitOfWork> StartUnitOfWorkAsync(CancellationToken cancellationToken)
		{
			return await SqliteUnitOfWork.CreateAsync(this, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Gets a unique notebook title.
		/// </summary>
		/// <remarks>
		/// Returns null if <paramref name="notebookTitle"/> is null.
		/// </remarks>
		/// <param name="notebookId">The EXCLUDED notebook ID, if any.</param>
		/// <param name="notebookTitle">The ORIGINAL notebook title.</param>
		/// <param name="locale">The locale.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public async Task<string> GetUniqueNotebookTitleAsync(long? notebookId, string notebookTitle,
			NotesApiLocale locale, CancellationToken cancellationToken)
		{
			using (var context = OpenConnector())
			{
				// The first pass checks the title exactly as given. A null title matches no row
				// under SQL equality, so null is returned unchanged.
				var uniqueNotebookTitle = notebookTitle;

				// The loop has no upper bound and ends only when no live (not deleted, not
				// trashed) notebook has the candidate title. Since i starts at 1 and the candidate
				// uses i + 1, the first retry is numbered 2. For example, if "Work" is taken, the
				// next candidates are AttemptUniqueTitle("Work", 2), then 3, and so on.
				for (var i = 1; ; i++)
				{
					cancellationToken.ThrowIfCancellationRequested();

					// When a notebook ID is given, that notebook is excluded, so a notebook
					// keeping its own title does not count as a clash. With no ID, the clause is
					// omitted and every live notebook is compared.
					var existingNotebookId = context.QueryFirstOrDefault<long?>(@"
					select NotebookId
					from Notebooks
					where IsDeleted = 0 AND IsTrashed = 0 AND Title = @UniqueTitle " +
						(notebookId == null ? "" : " AND NotebookId != @NotebookId") + ";",
						("UniqueTitle", uniqueNotebookTitle),
						("NotebookId", notebookId));
					if (existingNotebookId == null)
						break;

					// Each candidate is built from the original title, not the previous candidate,
					// so suffixes never stack.
					uniqueNotebookTitle = locale.AttemptUniqueTitle(notebookTitle, i + 1);
				}

				return uniqueNotebookTitle;
			}
		}

		// server notebook heading -> Create SyncItem
		/// <summary>
		/// Creates a notebook sync item corresponding to an existing resource on the server.
		/// </summary>
		/// <param name="heading">The notebook heading.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public async Task<SyncItemDto> CreateNotebookSyncItemAsync(NotebookHeadingDto heading,
			CancellationToken cancellationToken)
		{
			using var tracker = CreateLocalChangeTracker();
			using var context = this.OpenConnector();
			// The notebook row and its sync item are written in one transaction, and the mapped
			// result is built before commit. A failure at any step therefore leaves neither row
			// committed by this method.
			using var transaction = context.BeginTransaction();

			// add a deleted notebook
			context.Execute(@"
					insert into Notebooks (ExternalId, RevisionToken, CreatedDate, CreatedBy, ModifiedDate, IsDeleted, IsTrashed, Title, ImportId, Role)
					values (@ExternalId, @RevisionToken, @CreatedDate, @CreatedBy, @ModifiedDate, @IsDeleted, @IsTrashed, @Title, @ImportId, @Role);",
				("ExternalId", heading.ExternalId),
				("RevisionToken", NotesCoreUtility.CreateGuidString()),
				("CreatedDate", heading.Created),
				("CreatedBy", heading.CreatedBy == m_userIdAsString ? null : heading.CreatedBy),
				("ModifiedDate", heading.Created),
				("ModifiedBy", heading.CreatedBy == m_userIdAsString ? null : heading.CreatedBy),
				("IsTrashed", false),
				("IsDeleted", true),
				("Title", heading.Title),
				("ImportId", heading.ImportId),
				("Role", RoleId.Owner)
			);

			// The tracker is keyed by the server's external ID, not the local row ID. CreatedBy is
			// stored as null when the heading was created by the current user.
			tracker.NotebookId = heading.ExternalId;
			tracker.AddColumnNames("ExternalId", "RevisionToken", "CreatedDate", "CreatedBy", "ModifiedDate", "ModifiedBy");

			// last_insert_rowid is per connection and still refers to the notebook insert here.
			// This read has to come before the SyncItems insert, which replaces that value.
			var record = context.QueryFirst<NotebookRecord>(@"
					select " + s_notebookColumnsSql + @"
					from Notebooks nb
					where NotebookId = last_insert_rowid();");

			// create the sync item
			context.Execute(@"
					insert into SyncItems (Kind, NotebookId, ModifiedUtc, SyncState, IsDeleted)
					values (@Kind, @NotebookId, @ModifiedUtc, @SyncState, @IsDeleted);",
				("Kind", SyncItemKindMapper.Map(SyncItemKind.Notebook)),
				("NotebookId", record.NotebookId),
				("ModifiedUtc", heading.Created),
				("SyncState", SyncState.ReadyToUpload),
				("IsDeleted", true)
				);

			// At this point last_insert_rowid refers to the new SyncItems row. That row is marked
			// deleted and ReadyToUpload, and it has no SyncDocId.
			var syncItemRecord = context.QueryFirstOrDefault<SyncItemRecord>(@"
					select " + s_syncItemColumnsSql + @"
					from SyncItems s
					where SyncItemId = last_insert_rowid();")!;
			// The mapper is created on the same context, so it reads within the open transaction
			// and sees the uncommitted rows.
			var syncItem = await NotesDataUtility.MapToSyncItemAsync(syncItemRecord, record, m_userId, CreateNotesDataMapper(context), cancellationToken).ConfigureAwait(false);

			context.CommitTransaction();
			// The sync item is returned only after the commit succeeds.
			return syncItem;
		}

		/// <summary>
		/// Determines whether the specified sync ID is recognized by the repository.
		/// </summary>
		/// <param name="syncId">The sync ID.</param>
		/// <returns>True if the sync ID is recognized; otherwise false.</returns>
		public bool IsValidSyncId(string syncId) =>
			SyncId.TryParse(syncId) != null;

		/// <summary>
		/// Gets the ID of a item's parent item.
		/// </summary>
		/// <param name="childItemId">The child item ID.</param>
		/// <returns>The parent item ID, or null if the child item has no parent.</returns>
		public string? GetParentItemId(string childItemId)
		{
			var childSyncId = SyncId.Parse(childItemId);

			// Notes and notebooks are top-level items. Any other kind belongs to a document, and
			// its parent is the item of the same document whose kind matches the document kind.
			if (childSyncId.Kind == SyncItemKind.Note || childSyncId.Kind == SyncItemKind.Notebook)
				return null;

			// For example, a child item of a note document maps to the same document ID with kind
			// Note. Any other document kind throws.
			var parentSyncId = childSyncId.DocKind switch
			{
				SyncDocKind.Note => childSyncId.WithKind(SyncItemKind.Note),
				SyncDocKind.Notebook => childSyncId.WithKind(SyncItemKind.Notebook),
				_ => throw new InvalidOperationException($"Unexpected document kind: {childSyncId.DocKind}"),
			};

			return parentSyncId.ToString();
		}

		/// <summary>
		/// Gets the needed sync items.
		/// </summary>
		/// <param name="cancellationToken">The cancellation token.</param>
		public async Task<IReadOnlyDictionary<string, SyncItemDto>> GetNeededSyncItemsAsync(CancellationToken cancellationToken)
		{
			// Keys are a prefix constant plus the local row ID in invariant form.
			// UpdateNeededSyncItemsAsync later parses these keys back.
			var needed = new Dictionary<string, SyncItemDto>();
			using (var context = OpenConnector())
			{
				var notesDataMapper = CreateNotesDataMapper(context);

				// Only not-deleted items of kind Note with no server document are chosen.
				// Dictionary.Add throws if two such rows join to the same note, so there must be
				// at most one per note.
				foreach (var (note, syncItem) in context.Query<(NoteRecord, SyncItemRecord)>(@"
				select " + s_noteColumnsSql + $", null, {s_syncItemColumnsSql}" + @"
				from Notes n
				inner join SyncItems s on n.NoteId = s.NoteId
				where s.Kind = @Kind and s.SyncDocId is null and s.IsDeleted = 0;",
				("Kind", SyncItemKindMapper.Map(SyncItemKind.Note))))
					needed.Add(c_noteSyncIdPrefix + note.NoteId.ToString(CultureInfo.InvariantCulture),
						NotesDataUtility.CreateNoteSyncItem(syncItem, note, m_userId, SyncItemPurpose.Create, notesDataMapper));
				// Cancellation is checked only between the two queries, not for each row.
				cancellationToken.ThrowIfCancellationRequested();

				foreach (var (notebook, syncItem) in context.Query<(NotebookRecord, SyncItemRecord)>(@"
				select " + s_notebookColumnsSql + $", null, {s_syncItemColumnsSql}" + @"
				from Notebooks nb
				inner join SyncItems s on nb.NotebookId = s.NotebookId
				where s.Kind = @Kind and s.SyncDocId is null and s.IsDeleted = 0;",
				("Kind", SyncItemKindMapper.Map(SyncItemKind.Notebook))))
					needed.Add(c_notebookSyncIdPrefix + notebook.NotebookId.ToString(CultureInfo.InvariantCulture),
						NotesDataUtility.CreateNotebookSyncItem(syncItem, notebook, m_userId, SyncItemPurpose.Create));
			}

			return needed;
		}

		/// <summary>
		/// Updates the local state after needed SyncItems have been successfully uploaded.
		/// </summary>
		/// <param name="syncItems">The sync items that have been uploaded.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public async Task UpdateNeededSyncItemsAsync(IReadOnlyDictionary<string, SyncItemDto> syncItems, CancellationToken cancellationToken)
		{
			using (var context = OpenConnector())
			using (context.BeginTransaction())
			{
				// Keys are filtered by the note prefix, and only suffixes that parse as integers
				// are put into the IN list. For example, keys for notes 42 and 7 give "in (42,
				// 7)". The query does not filter by kind, so every unregistered sync item of those
				// notes is updated.
				foreach (var (noteId, syncItemId, kind) in context.QueryNoCache<(long NoteId, long SyncItemId, SyncItemKind Kind)>(@"
					select note.NoteId, syncItem.SyncItemId, syncItem.Kind
					from SyncItems syncItem
					inner join Notes note on note.NoteId = syncItem.NoteId
					where syncItem.SyncDocId is null
					and note.NoteId in (" + string.Join(", ", syncItems.Keys.Where(x => x.StartsWith(c_noteSyncIdPrefix, StringComparison.Ordinal)).Select(x => x.Substring(c_noteSyncIdPrefix.Length)).Where(x => long.TryParse(x, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))) + ");"))
				{
					cancellationToken.ThrowIfCancellationRequested();
					// The lookup rebuilds the key from the numeric ID, so keys must use the
					// canonical invariant form that GetNeededSyncItemsAsync produces. A key with a
					// form such as a leading zero would parse but not be found.
					var syncItem = syncItems[c_noteSyncIdPrefix + noteId.ToInvariantString()];

					// Only the note's own item takes the revision number and epoch. Its other
					// items receive just the document ID, which is parsed from the note's sync ID.
					if (kind == SyncItemKind.Note)
					{
						context.Execute(@"
							update SyncItems
							set SyncDocId = @SyncDocId, RevisionNumber = @RevisionNumber, Epoch = @Epoch
							where SyncItemId = @SyncItemId;",
						("SyncDocId", SyncId.Parse(syncItem.Id).DocId),
						("RevisionNumber", syncItem.Sync.RevisionNumber),
						("Epoch", syncItem.Sync.Epoch),
						("SyncItemId", syncItemId)
						);
					}
					else
					{
						context.Execute(@"
							update SyncItems
							set SyncDocId = @SyncDocId
							where SyncItemId = @SyncItemId;",
						("SyncDocId", SyncId.Parse(syncItem.Id).DocId),
						("SyncItemId", syncItemId)
						);
					}
				}

				// Unlike the note query, this one restricts to kind Notebook, so only the
				// notebook's own item is updated.
				foreach (var (notebookId, syncItemId) in context.QueryNoCache<(long NotebookId, long SyncItemId)>($@"
					select notebook.NotebookId, syncItem.SyncItemId
					from SyncItems syncItem
					inner join Notebooks notebook on notebook.NotebookId = syncItem.NotebookId
					where syncItem.Kind = {SyncItemKindMapper.Map(SyncItemKind.Notebook)} and syncItem.SyncDocId is null
					and notebook.NotebookId in ({string.Join(", ", syncItems.Keys.Where(x => x.StartsWith(c_notebookSyncIdPrefix, StringComparison.Ordinal)).Select(x => x.Substring(c_notebookSyncIdPrefix.Length)).Where(x => long.TryParse(x, NumberStyles.Integer, CultureInfo.InvariantCulture, out _)))});"))
				{
					cancellationToken.ThrowIfCancellationRequested();
					var syncItem = syncItems[c_notebookSyncIdPrefix + notebookId.ToInvariantString()];

					context.Execute(@"
						update SyncItems
						set SyncDocId = @SyncDocId, RevisionNumber = @RevisionNumber, Epoch = @Epoch
						where SyncItemId = @SyncItemId;",
						("SyncDocId", SyncId.Parse(syncItem.Id).DocId),
						("RevisionNumber", syncItem.Sync.RevisionNumber),
						("Epoch", syncItem.Sync.Epoch),
						("SyncItemId", syncItemId)
						);
				}

				// All document IDs are written together. If cancellation or a failed lookup
				// happens mid-way, no commit is reached.
				context.CommitTransaction();
			}
		}

		/// <summary>
		/// Gathers the sync items to be uploaded.
		/// </summary>
		/// <param name="includeErrorItems">True if error items should be included in the results.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public async Task<IReadOnlyList<SyncItemDto>> GatherItemsToSubmitAsync(bool includeErrorItems, CancellationToken cancellationToken)
		{
			var items = new List<SyncItemDto>();
			using (var context = OpenConnector())
			using (context.BeginTransaction())
			{
				var notesDataMapper = CreateNotesDataMapper(context);

				// Items still marked Uploading from an earlier gather are selected again along
				// with ready items. Error items are added only on request.
				var acceptableSyncStates = new List<int>() { SyncState.ReadyToUpload, SyncState.Uploading };
				if (includeErrorItems)
					acceptableSyncStates.Add(SyncState.UploadError);

				// These are integer state codes formatted invariantly and inserted as literals,
				// for example "a, b" for two states.
				var syncStateClause = string.Join(", ", acceptableSyncStates.Select(x => x.ToInvariantString()));

				// Only items that already have a server document ID are submitted, newest
				// SyncItemId first. New items go through GetNeededSyncItemsAsync instead.
				foreach (var (note, syncItem) in context.Query<(NoteRecord, SyncItemRecord)>(@"
					select " + s_noteColumnsSql + $", null, {s_syncItemColumnsSql}" + @"
					from Notes n
					inner join SyncItems s on n.NoteId = s.NoteId
					where SyncDocId is not null and SyncState in (" + syncStateClause + @")
					order by s.SyncItemId desc;"))
				{
					cancellationToken.ThrowIfCancellationRequested();
					items.Add(NotesDataUtility.CreateNoteSyncItem(syncItem, note, m_userId, SyncItemPurpose.Update, notesDataMapper));

					// Each gathered item is switched to Uploading inside the same transaction, so
					// the returned list and the state change are committed together.
					context.Execute(@"
						update SyncItems
						set SyncState = @SyncState
						where SyncItemId = @SyncItemId;",
					("SyncState", SyncState.Uploading),
					("SyncItemId", syncItem.SyncItemId)
					);
				}

				// Notebooks are gathered after notes, so the list holds all note items first and
				// then all notebook items.
				foreach (var (notebook, syncItem) in context.Query<(NotebookRecord, SyncItemRecord)>(@"
					select " + s_notebookColumnsSql + $", null, {s_syncItemColumnsSql}" + @"
					from Notebooks nb
					inner join SyncItems s on nb.NotebookId = s.NotebookId
					where SyncDocId is not null and SyncState in (" + syncStateClause + @")
					order by s.SyncItemId desc;"))
				{
					cancellationToken.ThrowIfCancellationRequested();
					items.Add(NotesDataUtility.CreateNotebookSyncItem(syncItem, notebook, m_userId, SyncItemPurpose.Update));

					context.Execute(@"
						update SyncItems
						set SyncState = @SyncState
						where SyncItemId = @SyncItemId;",
					("SyncState", SyncState.Uploading),
					("SyncItemId", syncItem.SyncItemId)
					);
				}

				context.CommitTransaction();
			}
			return items;
		}

		/// <summary>
		/// Gets the ids of the items with overflow download errors.
		/// </summary>
		/// <param name="cancellationToken">Cancellation Token.</param>
		public async Task<IReadOnlyList<string>> GetItemIdsWithDownloadErrorAsync(CancellationToken cancellationToken)
		{
			using (var context = OpenConnector())
			{
				// Each row's document ID and kind are rebuilt into the string sync ID used
				// elsewhere in this class.
				var syncItemIdsWithDownloadError = context.Enumerate<SyncItemRecord>(@"
				select " + s_syncItemColumnsSql + $"" + @"
				from SyncItems s
				where SyncDocId is not null and SyncState = @SyncState;",
				("SyncState", SyncState.DownloadError))
				.Select(syncItemRecord => new SyncId(syncItemRecord.SyncDocId, syncItemRecord.Kind).ToString()).ToList();

				// A log line is written only when at least one item is found.
				if (syncItemIdsWithDownloadError.Count > 0)
					Log.Info("Found {0} items with download error.", syncItemIdsWithDownloadError.Count);

				return syncItemIdsWithDownloadError;
			}
		}

		/// <summary>
		/// Gets the requested sync items.
		/// </summary>
		/// <param name="syncIds">The sync IDs.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public async Task<IReadOnlyList<SyncItemDto>> GetRequestedItemsAsync(IEnumerable<string> syncIds, CancellationToken cancellationToken)
		{
			using (var context = OpenConnector())
			{
				var notesDataMapper = CreateNotesDataMapper(context);

				// All IDs are parsed up front, before any query runs.
				var parsedSyncIds = syncIds.Select(SyncId.Parse).ToList();
				var items = new List<SyncItemDto>();

				// Notes and notebooks are queried separately by document kind. IDs of any other
				// document kind match neither group and are left out.
				var noteIds = parsedSyncIds.Where(x => x.DocKind == SyncDocKind.Note).ToList();
				// An empty group is skipped because it would produce an empty where clause. Each
				// ID adds an indexed pair of parameters. For two IDs the clause is "(SyncDocId =
				// @SyncDocId0 and s.Kind = @Kind0) or (SyncDocId = @SyncDocId1 and s.Kind =
				// @Kind1)".
				if (noteIds.Count > 0)
				{
					foreach (var (note, syncItem) in context.QueryNoCache<(NoteRecord, SyncItemRecord)>(@"
				select " + s_noteColumnsSql + $", null, {s_syncItemColumnsSql}" + @"
				from Notes n
				inner join SyncItems s on n.NoteId = s.NoteId
				where " + StringUtility.Join(noteIds.Select((_, index) => StringUtility.FormatInvariant("(SyncDocId = @SyncDocId{0} and s.Kind = @Kind{0})", index)), " or ") + ";",
						noteIds.SelectMany((x, index) => new[] { ($"SyncDocId{index}", (object?) x.DocId), ($"Kind{index}", x.Kind) }).ToArray()))
						items.Add(NotesDataUtility.CreateNoteSyncItem(syncItem, note, m_userId, SyncItemPurpose.Download, notesDataMapper));
				}

				var notebookIds = parsedSyncIds.Where(x => x.DocKind == SyncDocKind.Notebook).ToList();
				if (notebookIds.Count > 0)
				{
					foreach (var (notebook, syncItem) in context.QueryNoCache<(NotebookRecord, SyncItemRecord)>(@"
				select " + s_notebookColumnsSql + $", null, {s_syncItemColumnsSql}" + @"
				from Notebooks nb
				inner join SyncItems s on nb.NotebookId = s.NotebookId
				where " + StringUtility.Join(notebookIds.Select((_, index) => StringUtility.FormatInvariant("(SyncDocId = @SyncDocId{0} and s.Kind = @Kind{0})", index)), " or ") + ";",
						notebookIds.SelectMany((x, index) => new[] { ($"SyncDocId{index}", (object?) x.DocId), ($"Kind{index}", x.Kind) }).ToArray()))
						items.Add(NotesDataUtility.CreateNotebookSyncItem(syncItem, notebook, m_userId, SyncItemPurpose.Download));
				}

				// IDs with no matching row are simply absent, and the order follows the queries,
				// not the input.
				return items;
			}
		}
	}
}
