/*
 * Answers questions about the sync state of rows in the SyncItems table and changes those states.
 * Each method opens its own connector. A sync id string is parsed into a doc id and kind pair, and
 * the two together pick a row. Lookups batch ids into OR-ed parameterized queries, error marking
 * runs one update per item inside a single transaction, and integration hands off to
 * DoIntegrateItemsAsync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientData.DataTransferObjects;
using Torbevex.NotesApi.ClientData.DataTransferObjects.SyncStateData;
using Torbevex.NotesApi.ClientData.Json;
using Torbevex.NotesApi.ClientData.SchemaManager;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Sytato.Utility;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Stores data in a SQLite database.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		#region INotesClientRepository, IFacilitySyncClientRepository2<SyncItemDto>

			public async Task<IReadOnlyList<string>> HasRequestedItemsAsync(IEnumerable<string> syncIds, CancellationToken cancellationToken)
			{
				using (var connector = OpenConnector())
				{
					var requestedItems = new List<string>();
					// Batches hold at most c_maxCachedWordNumberCount ids, which bounds the
					// parameters per query. A batch of two yields "(s.SyncDocId = @SyncDocId0 and
					// s.Kind = @Kind0) or (s.SyncDocId = @SyncDocId1 and s.Kind = @Kind1)".
					foreach (var batch in syncIds.EnumerateBatches(c_maxCachedWordNumberCount))
					{
						var syncIdValues = batch.Select(SyncId.Parse).ToList();
						var requestedItemKeys = connector.EnumerateNoCache<(string, SyncItemKind)>(
							@"
						select s.SyncDocId, s.Kind
						from SyncItems s
						where " + syncIdValues.Select((_, index) => $"(s.SyncDocId = @SyncDocId{index} and s.Kind = @Kind{index})")
							.Join(" or ") + @";",
							syncIdValues.SelectMany((x, index) => new[]
							{
								(name: $"SyncDocId{index}", value: (object) x.DocId),
								(name: $"Kind{index}", value: (object) x.Kind),
							}))
							.Select(x => new SyncId(x.Item1, x.Item2).ToString()).ToList();
						requestedItems.AddRange(requestedItemKeys);
					}
					return requestedItems;
				}
			}

			public async Task MarkItemsAsSubmitErrorAsync(IEnumerable<string> syncIds, string uploadId, CancellationToken cancellationToken)
			{
				var syncIdValues = syncIds.Select(SyncId.Parse).ToList();
				// Empty input returns before any connection is opened.
				if (syncIdValues.Count == 0)
					return;

				using (var connector = OpenConnector())
				using (connector.BeginTransaction())
				{
					foreach (var syncId in syncIdValues)
					{
						// Cancellation is checked before each update, and the commit below is
						// reached only after every item is updated.
						cancellationToken.ThrowIfCancellationRequested();

						// Only rows from this upload that are still Submitting or Submitted become
						// SubmitError, so rows whose state has moved on are left as they are.
						connector.Execute(
							@"
							update SyncItems set SyncState = @SyncStateSubmitError
							where LastUploadId = @UploadId and SyncState in (@SyncStateSubmitting, @SyncStateSubmitted) and SyncDocId = @SyncDocId and Kind = @Kind;",
							("SyncStateSubmitError", SyncState.SubmitError),
							("SyncStateSubmitting", SyncState.Submitting),
							("SyncStateSubmitted", SyncState.Submitted),
							("UploadId", uploadId),
							("SyncDocId", syncId.DocId),
							("Kind", syncId.Kind));
					}
					connector.CommitTransaction();
				}
			}

			public async Task MarkItemsAsModifiedAfterEpochAsync(int? epoch, CancellationToken cancellationToken)
			{
				using (var connector = OpenConnector())
				{
					// Both statements run in one call: SyncDocId is cleared first, then Submitted
					// or Synced rows become Modified. With an epoch of 5, only rows with Epoch 6
					// or higher are affected; a null epoch applies to every row.
					connector.Execute(
						@"
				update SyncItems set SyncDocId = null " + (epoch == null ? "" : "where Epoch > @Epoch") + @";

				update SyncItems set SyncState = @SyncStateModified
				where " + (epoch == null ? "" : "Epoch > @Epoch and") + @" (SyncState = @SyncStateSubmitted or SyncState = @SyncStateSynced);",
						("Epoch", epoch),
						("SyncStateModified", SyncState.Modified),
						("SyncStateSubmitted", SyncState.Submitted),
						("SyncStateSynced", SyncState.Synced));
				}
			}

			public async Task<bool> HasItemsWithSubmitErrorAsync(CancellationToken cancellationToken)
			{
				using (var connector = OpenConnector())
				{
					// Limit 1 stops at the first SubmitError row; a null result means none exist.
					return connector.QueryFirstOrDefault<long?>(
						@"
				select SyncItemId
				from SyncItems
				where SyncState = @SyncState
				limit 1;
				",
						("SyncState", SyncState.SubmitError)) != null;
				}
			}

			public async Task<bool> HasItemsWithDownloadErrorAsync(CancellationToken cancellationToken)
			{
				using (var connector = OpenConnector())
				{
					// Same check as above, but for rows in DownloadError.
					return connector.QueryFirstOrDefault<long?>(
						@"
				select SyncItemId
				from SyncItems
				where SyncState = @SyncState
				limit 1;
				",
						("SyncState", SyncState.DownloadError)) != null;
				}
			}

			public async Task IntegrateItemAsync(SyncItemDto syncItem, string conflictUploadId, CancellationToken cancellationToken)
			{
				// The single item is wrapped in an array so single and bulk integration share one
				// code path.
				await DoIntegrateItemsAsync(new[] { syncItem }, conflictUploadId, cancellationToken).ConfigureAwait(false);
			}

			public async Task IntegrateItemsAsync(IEnumerable<SyncItemDto> syncItems, string conflictUploadId, CancellationToken cancellationToken)
			{
				await DoIntegrateItemsAsync(syncItems, conflictUploadId, cancellationToken).ConfigureAwait(false);
			}
		#endregion
	}
}
