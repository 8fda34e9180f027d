using System;
using System.Collections.Generic;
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
using Sytato.Utility.Logging;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Access notes data in a local SQLite database.
	/// </summary>
	/// <remarks>
	/// <para>This class provides an implementation of <see cref="INotesClientRepository"/> for the Torbevex
	/// notes local data.</para>
	/// <para>Although it implements the asynchronous interface because it might be combined with an online
	/// repository, either as its backing store or as an in-memory cache, it is actually synchronous: it does
	/// not perform any blocking I/O.</para></remarks>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository,
		IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>,
		IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		/// <summary>
		/// Asynchronously gets a notebook sync item as well as the current user's role in the notebook.
		/// </summary>
		/// <param name="notebookId"></param>
		/// <param name="kind"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		/// <exception cref="OperationCanceledException">The operation was cancelled.</exception>
		public async Task<GetSyncItemResponse?> GetNotebookSyncItemAsync(long notebookId, SyncItemKind kind,
			CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			// The left join still returns the notebook when it has no sync item of this kind. That
			// separates a missing notebook (null notebookRecord) from a notebook that simply has
			// no sync item yet (null r).
			var (notebookRecord, r) = connector.QueryFirstOrDefault<(NotebookRecord?, SyncItemRecord?)>(@"
				select " + s_notebookColumnsSql + @", null, " + s_syncItemColumnsSql + @"
				from Notebooks nb
				left outer join SyncItems s on nb.NotebookId = s.NotebookId and s.Kind = @Kind
				where nb.NotebookId = @NotebookId;",
				("NotebookId", notebookId), ("Kind", kind));
			if (notebookRecord == null)
			{
				// Notebook is missing
				return new GetSyncItemResponse { IsDocMissing = true };
			}

			// DocRole comes from the notebook row, so it is returned even when Item is null.
			return new GetSyncItemResponse { Item = r == null ? null :
				await NotesDataUtility.MapToSyncItemAsync(r, notebookRecord,
					m_userId, CreateNotesDataMapper(connector), cancellationToken).ConfigureAwait(false),
				DocRole = notebookRecord.Role };
		}

		/// <summary>
		/// Asynchronously processes a sync item, updating local data or updating the server itself, depending on
		/// the concrete implementation.
		/// </summary>
		/// <param name="item">The sync item to process.</param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		/// <exception cref="OperationCanceledException">The operation was cancelled.</exception>
		public async Task<bool> TryUpdateNotebookSyncItemAsync(SyncItemDto item, CancellationToken cancellationToken)
		{
			var syncId = item.GetSyncId();
			var notebookId = syncId.GetDocId();
			var kind = syncId.Kind;

			using var tracker = CreateLocalChangeTracker();
			using var connector = OpenConnector();

			using (connector.BeginTransaction())
			{
				// fetch the notebook
				var (notebookRecord, r) = connector.QueryFirst<(NotebookRecord, SyncItemRecord?)>(@"
					select " + s_notebookColumnsSql + @", null, " + s_syncItemColumnsSql + @"
					from Notebooks nb
					left outer join SyncItems s on nb.NotebookId = s.NotebookId and s.Kind = @Kind
					where nb.NotebookId = @NotebookId;",
					("NotebookId", notebookId), ("Kind", kind));
				// The tracker is tagged with the notebook's external ID before any writes, so the
				// columns added below are reported against that notebook.
				tracker.NotebookId = notebookRecord.ExternalId;

				// Every notebook being synced is expected to already have a sync item row for this
				// kind; a null here means the local data is inconsistent.
				if (r == null)
					throw new InvalidOperationException($"Missing notebook heading for '{item.Id}'.");

				// A null IsDeleted from the server is treated as not deleted.
				r.IsDeleted = item.Sync.IsDeleted!.GetValueOrDefault();
				r.ModifiedUtc = item.Sync.Modified;
				Verify.IsTrue(item.Sync.User == m_userIdAsString);
				// The item now matches the server, so it has no pending local editor and is marked
				// as synced.
				r.LastEditorId = null;
				r.SyncState = SyncState.Synced;
				// A positive SyncItemId means the left join found an existing row. Otherwise the
				// row is inserted, using the NotebookId and Kind that the caller supplied.
				if (r.SyncItemId > 0)
				{
					var update = connector.Execute(@"
						update SyncItems set
							IsDeleted = @IsDeleted,
							ModifiedUtc = @ModifiedUtc,
							LastEditorId = @LastEditorId,
							SyncState = @SyncState
						where SyncItemId = @SyncItemId;",
						("IsDeleted", r.IsDeleted), ("ModifiedUtc", r.ModifiedUtc), ("LastEditorId", r.LastEditorId),
						("SyncState", r.SyncState), ("SyncItemId", r.SyncItemId));
					// If no row was updated, the method returns false and leaves the transaction
					// uncommitted, so no change made so far is kept.
					if (update == 0)
						return false;
					Verify.IsTrue(update == 1);
				}
				else
				{
					connector.Execute(@"
						insert into SyncItems (NotebookId, Kind, IsDeleted, SyncState, ModifiedUtc, LastEditorId)
						values (@NotebookId, @Kind, @IsDeleted, @SyncState, @ModifiedUtc, @LastEditorId);",
						("NotebookId", r.NotebookId), ("Kind", SyncItemKindMapper.Map(r.Kind)), ("IsDeleted", r.IsDeleted),
						("SyncState", r.SyncState), ("ModifiedUtc", r.ModifiedUtc), ("LastEditorId", r.LastEditorId));
				}

				Verify.IsNotNull(r.NotebookId);

				// sync notebook record
				var notesDataMapper = CreateNotesDataMapper(connector);
				var columnNames = await NotesDataUtility.UpdateNotebookRecordAsync(
					notebookRecord, item, m_userIdAsString, notesDataMapper, Log, cancellationToken).ConfigureAwait(false);

				// update change tracking GUID
				notebookRecord.RevisionToken = NotesCoreUtility.CreateGuidString();
				tracker.AddColumnName(nameof(NotebookRecord.RevisionToken));

				// always update the revision token
				var updateColumnValues = new List<(string ColumnName, object Value)>
				{
					(nameof(NotebookRecord.RevisionToken), notebookRecord.RevisionToken),
				};

				// Only the columns that UpdateNotebookRecordAsync reports as changed are written,
				// so fields that did not change keep their current local values.
				if (columnNames.Contains(nameof(NotebookRecord.ModifiedDate)))
					updateColumnValues.Add((nameof(NotebookRecord.ModifiedDate), notebookRecord.ModifiedDate!));
				if (columnNames.Contains(nameof(NotebookRecord.ModifiedBy)))
					updateColumnValues.Add((nameof(NotebookRecord.ModifiedBy), notebookRecord.ModifiedBy!));
				if (columnNames.Contains(nameof(NotebookRecord.IsDeleted)))
					updateColumnValues.Add((nameof(NotebookRecord.IsDeleted), notebookRecord.IsDeleted!));
				if (columnNames.Contains(nameof(NotebookRecord.IsTrashed)))
					updateColumnValues.Add((nameof(NotebookRecord.IsTrashed), notebookRecord.IsTrashed));
				if (columnNames.Contains(nameof(NotebookRecord.Title)))
					updateColumnValues.Add((nameof(NotebookRecord.Title), notebookRecord.Title!));

				tracker.AddColumnNames(columnNames);
				// The SQL text depends on which columns changed, so it is run without the
				// statement cache.
				connector.ExecuteNoCache($@"
					update Notebooks set {updateColumnValues.Select(x => x.ColumnName + " = @" + x.ColumnName).Join(", ")}
					where NotebookId = @NotebookId;", updateColumnValues.Append(("NotebookId", notebookId)));
				connector.CommitTransaction();
				return true;
			}
		}

		/// <summary>
		/// Asynchronously gets plain tags that match a case-sensitive prefix.
		/// </summary>
		/// <param name="foldedText">Text to seach for.</param>
		/// <param name="limit">The maximum number of tags to return.</param>
		/// <param name="cancellationToken"></param>
		/// <returns>Tags found.</returns>
		/// <exception cref="OperationCanceledException">The operation was cancelled.</exception>
		public async Task<IReadOnlyList<string>> AutocompletePlainTagsAsync(string foldedText, int limit, CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();

			return connector.QueryNoCache<string>(@"
				pragma case_sensitive_like=on;
				select Text
				from Notes note
				inner join NoteTags nt on note.NoteId = nt.NoteId
				inner join Tags tag on nt.TagId = tag.TagId
				where note.IsDeleted = 0 and tag.FoldedText like @Pattern" + GetSqlLikeEscapeSql(foldedText) + @"
				group by tag.Text
				order by count(*) desc, Text
				limit @Limit;",
				("Limit", limit), ("Pattern", EscapeSqlLike(foldedText) + "%"));
		}

		/// <summary>
		///  Asynchronously sets the client's revision for a notebook.
		/// </summary>
		/// <param name="externalId"></param>
		/// <param name="revision"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		/// <exception cref="OperationCanceledException">The operation was cancelled.</exception>
		public async Task SetNotebookRevisionAsync(string externalId, string revision, CancellationToken cancellationToken)
		{
			using var tracker = CreateLocalChangeTracker();
			using var connector = OpenConnector();

			connector.Execute(@"
				update Notebooks
				set RevisionToken = @RevisionToken
				where ExternalId = @ExternalId;",
				("RevisionToken", revision), ("ExternalId", externalId));
			// The tracker is tagged with the notebook even when no row matched the external ID.
			tracker.NotebookId = externalId;
			tracker.AddColumnName(nameof(NotebookRecord.RevisionToken));
		}

		/// <summary>
		///  Sets the client's connection to a notebook.
		/// </summary>
		/// <param name="externalId"></param>
		/// <param name="roleId"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		/// <exception cref="OperationCanceledException">The operation was cancelled.</exception>
		public Task SetNotebookConnectionAsync(string externalId, RoleId roleId, CancellationToken cancellationToken) =>
			throw new NotSupportedException();

		/// <summary>
		/// Gets all the distinct resource IDs that have resource versions.
		/// </summary>
		/// <param name="cancellationToken"></param>
		/// <returns>A task that represents the asynchronous operation. The task result contains the
		/// resource IDs.</returns>
		/// <exception cref="OperationCanceledException">The operation was cancelled.</exception>
		public async Task<IReadOnlyList<string>> GetResourceIdsAsync(CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			return connector.Query<string>("select distinct ResourceId from ResourceVersions;");
		}

		/// <summary>
		/// Sets the current resource version for each specified resource.
		/// </summary>
		/// <param name="resourceTuples"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		public async Task<int> SetCurrentResourceVersionsAsync(
			IReadOnlyList<(string ResourceId, string Version)> resourceTuples,
			CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			return DoSetCurrentResourceVersions(connector, resourceTuples, cancellationToken);
		}

		private int DoSetCurrentResourceVersions(DbConnector connector,
			IReadOnlyList<(string ResourceId, string Version)> resourceTuples, CancellationToken cancellationToken)
		{
			var changeCount = 0;
			// All resources are changed in one transaction, so a cancellation thrown in the loop
			// leaves no resource half switched.
			using (connector.BeginTransaction())
			{
				foreach (var (resourceId, version) in resourceTuples)
				{
					cancellationToken.ThrowIfCancellationRequested();

					// Looking up the exact (ResourceId, Version) row gives three cases: true means
					// it is already current and nothing changes; false means the row exists but
					// another version is current; null means the row is missing and must be
					// inserted before the update can mark it.
					var currentValue = connector.QueryFirstOrDefault<bool?>(
						"select IsCurrent from ResourceVersions where ResourceId = @ResourceId and Version = @Version;",
						("ResourceId", resourceId), ("Version", version));
					if (currentValue != true)
					{
						if (currentValue == null)
						{
							connector.Execute(
								"insert into ResourceVersions (ResourceId, Version) values (@ResourceId, @Version);",
								("ResourceId", resourceId), ("Version", version));
						}

						// One statement flips every row of the resource whose IsCurrent differs
						// from (Version = @Version), so afterwards exactly the requested version
						// is current and all others are not. Example: with versions 1 (current)
						// and 2, setting 2 updates both rows, and rows already correct are left
						// untouched.
						connector.Execute(@"
							update ResourceVersions set IsCurrent = (Version = @Version)
							where ResourceId = @ResourceId AND IsCurrent != (Version = @Version);",
							("ResourceId", resourceId), ("Version", version));

						// This counts resources whose current version changed, not rows updated;
						// the flip above may touch two rows but adds one.
						changeCount += 1;
					}
				}

				connector.CommitTransaction();
			}

			return changeCount;
		}

		/// <summary>
		/// Gets the internal record IDs for the given note IDs.
		/// </summary>
		/// <param name="noteIds"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		public async Task<IReadOnlyDictionary<string, long>> GetNoteRecordIdsAsync(IReadOnlyList<string> noteIds,
			CancellationToken cancellationToken)
		{
			using var connector = OpenConnector();
			// The IDs are escaped as SQL string literals and placed inline, not passed as
			// parameters. IDs that are not found are simply absent from the dictionary, and a
			// duplicate ExternalId would make ToDictionary throw.
			return connector.EnumerateNoCache<(string NoteId, long NoteRecordId)>("select ExternalId, NoteId from Notes where ExternalId in (" +
				noteIds.Select(EscapeSqlString).Join(", ") + ");").ToDictionary(
					x => x.NoteId, x => x.NoteRecordId);
		}

		/// <summary>
		/// Examines each referring note to determine which anchors need to be updated.
		/// </summary>
		/// <remarks>This method collects the notes with text ranges in non-current resource versions whose
		/// resource has a current version and that are not already marked as needing an anchor update,
		/// then marks them.</remarks>
		/// <param name="noteIds">List of note IDs to process. If null, all notes are processed.</param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		public async Task<int> DetectAnchorsNeedingUpdateAsync(IReadOnlyList<long>? noteIds,
			CancellationToken cancellationToken)
		{
			// An empty list means "no notes" and returns at once, while null means "all notes";
			// the null-conditional keeps these two cases apart.
			if (noteIds?.Count == 0)
				return 0;

			using var connector = OpenConnector();

			// A note qualifies when it has a text range in a non-current version of a resource
			// that also has a current version, and it has no NeedsAnchorUpdateNotes row yet. The
			// distinct keeps a note with several such ranges from being counted more than once
			// here.
			IReadOnlyList<long> referringNoteIds = connector.QueryNoCache<long>($@"
				select distinct tr.NoteId from NoteAnchorTextRanges tr
				inner join ResourceVersions rv on tr.ResourceVersionId = rv.ResourceVersionId
				inner join ResourceVersions rvc on rvc.ResourceId = rv.ResourceId
				left outer join NeedsAnchorUpdateNotes u on tr.NoteId = u.NoteId
				where { (noteIds == null ? "" : $"tr.NoteId in (" + noteIds.Select(
					x => x.ToInvariantString()).Join(", ") + ") and ") }u.NoteId is null and not rv.IsCurrent and rvc.IsCurrent;");

			// add referring notes if not already there (e.g. from a previous iteration)
			using (connector.BeginTransaction())
			{
				foreach (var referringNoteId in referringNoteIds)
				{
					cancellationToken.ThrowIfCancellationRequested();

					// The insert-or-ignore followed by the increment keeps one row per note; a
					// note already present only has its RefCount raised.
					connector.Execute(@"
						insert or ignore into NeedsAnchorUpdateNotes (NoteId, RefCount) values (@NoteId, 0);
						update NeedsAnchorUpdateNotes set RefCount = RefCount + 1 where NoteId = @NoteId;
						",
						("NoteId", referringNoteId));
				}

				connector.CommitTransaction();
			}

			// The result is the number of notes newly marked, not the number of anchors.
			return referringNoteIds.Count;
		}
	}
}
