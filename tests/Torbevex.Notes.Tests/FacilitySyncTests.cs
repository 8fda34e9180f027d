using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Http;
using Lorvinix.Sync.Client;
using ServiceStandIns;
using Sytato.Utility.Threading;
using Torbevex.FacilitySync;
using Torbevex.FacilitySync.LorvinixSync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.v1;
using Torbevex.NotesApi.v1.Http;
using Xunit;

namespace Torbevex.Notes.Tests
{
	// 076 over 078's NotesApiSyncClient, HttpClientNotesApi and the host's notes handler: a note made in one repository
	// reaches an empty second one, and an edit made there comes back. The repositories are kept in memory here, since
	// the SQLite repository (079) does not build yet.
	public sealed class FacilitySyncTests : IDisposable
	{
		public FacilitySyncTests()
		{
			m_host = new ServiceHost();
			m_baseUri = m_host.Register("notes", new NotesHandler());
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public async Task NoteSyncsUpDownAndBack()
		{
			var repoA = new MemoryRepository();
			var repoB = new MemoryRepository();
			var clientA = CreateClient(repoA);
			var clientB = CreateClient(repoB);
			bool syncUpRequested = false;
			clientA.SyncUploadRequested += (s, e) => syncUpRequested = true;

			repoA.EditLocally(new SyncItemDto { Id = "d1/note", NoteHeading = new NoteHeadingDto { ExternalId = "n1" } });
			repoA.EditLocally(new SyncItemDto { Id = "d1/content", NoteContent = new NoteContentDto { RichText = "<p>one</p>" } });
			Assert.True(syncUpRequested);

			Assert.Equal(SyncResult.Success, await clientA.SyncAsync(SyncPurpose.Normal, WorkState.None));
			Assert.All(repoA.Items.Values, x => Assert.Equal(FacilitySyncState.Synced, x.State));
			Assert.Equal(SyncResult.Success, await clientB.SyncAsync(SyncPurpose.Normal, WorkState.None));
			Assert.Equal("<p>one</p>", repoB.Items["d1/content"].Item.NoteContent.RichText);

			var edit = repoB.Items["d1/content"].Item;
			repoB.EditLocally(new SyncItemDto { Id = edit.Id, Sync = edit.Sync, NoteContent = new NoteContentDto { RichText = "<p>two</p>" } });
			Assert.Equal(SyncResult.Success, await clientB.SyncAsync(SyncPurpose.Normal, WorkState.None));
			Assert.Equal(SyncResult.Success, await clientA.SyncAsync(SyncPurpose.Normal, WorkState.None));
			Assert.Equal("<p>two</p>", repoA.Items["d1/content"].Item.NoteContent.RichText);
			Assert.Equal(2L, repoA.Items["d1/content"].Item.Sync.RevisionNumber);
		}

		Lorvinix.Sync.Client.SyncV3Client CreateClient(MemoryRepository repository) =>
			FacilitySyncClient.Create(repository, new NotesApiSyncClient(new HttpClientNotesApi(new HttpClientServiceSettings { BaseUri = m_baseUri, HttpClient = new HttpClient() })), null);

		readonly ServiceHost m_host;
		readonly Uri m_baseUri;

		// A client repository that keeps each item with its state, as the SQLite one keeps SyncItems rows.
		sealed class MemoryRepository : IFacilitySyncClientRepository2<SyncItemDto>
		{
			public Dictionary<string, (SyncItemDto Item, FacilitySyncState State)> Items { get; } = new Dictionary<string, (SyncItemDto, FacilitySyncState)>();
			readonly Dictionary<FacilitySyncClientProperty, string> m_properties = new Dictionary<FacilitySyncClientProperty, string>();

			public void EditLocally(SyncItemDto item)
			{
				item.Sync = new SyncDataDto { RevisionNumber = item.Sync?.RevisionNumber, Epoch = item.Sync?.Epoch, Modified = "2024-01-01T00:00:00Z", User = "5" };
				Items[item.Id] = (item, FacilitySyncState.Modified);
				ItemChanged?.Invoke(this, new FacilitySyncItemChangeEventArgs(isLocal: true));
			}

			public string ShortName => "NotesApi";
			public int ApiSchema => 7;
			public event EventHandler<FacilitySyncItemChangeEventArgs> ItemChanged;
			public Task<IReadOnlyDictionary<string, SyncItemDto>> GetNeededSyncItemsAsync(CancellationToken ct) => Task.FromResult<IReadOnlyDictionary<string, SyncItemDto>>(new Dictionary<string, SyncItemDto>());
			public Task UpdateNeededSyncItemsAsync(IReadOnlyDictionary<string, SyncItemDto> syncItems, CancellationToken ct) => Task.CompletedTask;
			public Task<IReadOnlyList<SyncItemDto>> GatherItemsToSubmitAsync(bool includeErrorItems, CancellationToken ct)
			{
				var items = Items.Values.Where(x => x.State == FacilitySyncState.Modified || (includeErrorItems && x.State == FacilitySyncState.SubmitError)).Select(x => x.Item).ToList();
				foreach (var item in items)
					Items[item.Id] = (item, FacilitySyncState.Submitting);
				return Task.FromResult<IReadOnlyList<SyncItemDto>>(items);
			}
			public bool IsValidSyncId(string syncId) => syncId.Contains("/");
			public string GetParentItemId(string childItemId) => childItemId.EndsWith("/note", StringComparison.Ordinal) ? null : childItemId.Split('/')[0] + "/note";
			public Task<IReadOnlyList<SyncItemDto>> GetRequestedItemsAsync(IEnumerable<string> syncIds, CancellationToken ct) => Task.FromResult<IReadOnlyList<SyncItemDto>>(syncIds.Where(Items.ContainsKey).Select(x => Items[x].Item).ToList());
			public Task<IReadOnlyList<string>> HasRequestedItemsAsync(IEnumerable<string> syncIds, CancellationToken ct) => Task.FromResult<IReadOnlyList<string>>(syncIds.Where(Items.ContainsKey).ToList());
			public Task SyncFinishedAsync(CancellationToken ct) => Task.CompletedTask;
			public Task IntegrateItemAsync(SyncItemDto syncItem, string conflictUploadId, CancellationToken ct) => IntegrateItemsAsync(new[] { syncItem }, conflictUploadId, ct);
			public Task IntegrateItemsAsync(IEnumerable<SyncItemDto> syncItems, string conflictUploadId, CancellationToken ct)
			{
				foreach (var item in syncItems.Where(x => !Items.TryGetValue(x.Id, out var local) || local.State == FacilitySyncState.Synced))
					Items[item.Id] = (item, FacilitySyncState.Synced);
				return Task.CompletedTask;
			}
			public Task<bool> TryMarkItemAsSyncedAsync(string syncId, long revisionNumber, int epoch, string successUploadId, CancellationToken ct)
			{
				if (!Items.TryGetValue(syncId, out var local) || local.State != FacilitySyncState.Submitted)
					return Task.FromResult(false);
				local.Item.Sync.RevisionNumber = revisionNumber;
				local.Item.Sync.Epoch = epoch;
				Items[syncId] = (local.Item, FacilitySyncState.Synced);
				return Task.FromResult(true);
			}
			public Task MarkItemsAsSubmitErrorAsync(IEnumerable<string> syncIds, string uploadId, CancellationToken ct) => SetStates(syncIds, FacilitySyncState.SubmitError);
			public Task MarkItemsAsModifiedAfterEpochAsync(int? epoch, CancellationToken ct) => SetStates(Items.Keys.ToList(), FacilitySyncState.Modified);
			public Task<string> GetPropertyAsync(FacilitySyncClientProperty property, CancellationToken ct) => Task.FromResult(m_properties.TryGetValue(property, out var value) ? value : null);
			public Task SetPropertyAsync(FacilitySyncClientProperty property, string value, CancellationToken ct) { m_properties[property] = value; return Task.CompletedTask; }
			public Task StoreUploadAsync(string uploadId, IEnumerable<string> syncIds, DateTime utcDateTime, CancellationToken ct) => SetStates(syncIds.Where(x => Items[x].State == FacilitySyncState.Submitting), FacilitySyncState.Submitted);
			public Task DeleteUploadAsync(string uploadId, CancellationToken ct) => Task.CompletedTask;
			public Task<IReadOnlyList<string>> GetUploadIdsAsync(DateTime? olderThanUtcDateTime, CancellationToken ct) => Task.FromResult<IReadOnlyList<string>>(new string[0]);
			public Task<bool> HasItemsWithSubmitErrorAsync(CancellationToken ct) => Task.FromResult(Items.Values.Any(x => x.State == FacilitySyncState.SubmitError));

			Task SetStates(IEnumerable<string> syncIds, FacilitySyncState state)
			{
				foreach (var id in syncIds.ToList())
					Items[id] = (Items[id].Item, state);
				return Task.CompletedTask;
			}
		}
	}
}
