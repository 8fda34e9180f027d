/*
 * Tests the custom dictionary's document client, its sync client and the SyncId rules against a
 * ServiceHost running CustomDictionaryHandler. The sync tests pair CustomDictionarySyncClient with
 * WordStore, an in-memory repository. Each Sync call builds a new client over the same store, so
 * all state between rounds lives in the store's item, state, upload and id fields. Words are
 * submitted while their state is Modified and marked Synced with the server's version and epoch.
 * Items arriving from the server replace local ones through IntegrateItemCore.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.CustomDictionaryServices;
using Lorvinix.CustomDictionaryServices.Client;
using Lorvinix.CustomDictionaryServices.Client.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using ServiceStandIns;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;

namespace Lorvinix.Clients.Tests
{
	public class CustomDictionaryTests
	{
		[Fact]
		public void DocumentClientUploadsDownloadsAndReadsWords()
		{
			using (var host = new ServiceHost())
			{
				var client = new CustomDictionaryDocumentClient(host.Register("customdictionary", new CustomDictionaryHandler()), Settings("user1"));
				// Every later call must carry this server id; an unknown one is rejected with the
				// code wrongServerId.
				string serverId = client.GetServerIdAsync().Result.OK.ServerId;
				var word = new WordSyncItem(SyncId.CreateTruncatedSyncId("en", "colour"), false, null, "colour", null, DateTimeOffset.UtcNow);

				// Submission is Accepted with an upload id, and the latest-items call reports that
				// upload's outcome, listing the word's rendered id as a success.
				string uploadId = client.SubmitItemsAsync(serverId, "client-1", new[] { word }).Result.Accepted.UploadId;
				var latest = client.GetLatestItemsAsync(serverId, "client-1", null).Result.OK;
				Assert.Equal(word.RenderedSyncId, latest.Uploads.Single(x => x.Id == uploadId).Success.Single().Id);
				Assert.Equal("colour", ((WordSyncItem) latest.Items.Single()).Word);
				var read = (WordSyncItem) client.GetSyncItemAsync(word.RenderedSyncId).Result.OK;
				Assert.Equal("en", read.SyncId.Language);
				// The first save of a word is given epoch 1 by the server.
				Assert.Equal(1, read.Epoch);

				Assert.True(client.GetSyncItemAsync(SyncId.CreateTruncatedSyncId("en", "other").Render()).Result.NotFound);
				Assert.Equal("wrongServerId", client.GetLatestItemsAsync("old", "client-1", null).Result.BadRequestResponse.Code);
				// A client id containing a space makes the call throw ArgumentException directly,
				// not through the returned task; ClientIdUtility rejects the same id below.
				Assert.Throws<ArgumentException>(() => { var task = client.SubmitItemsAsync(serverId, "Client 1", new[] { word }); });
			}
		}

		[Fact]
		public void SyncClientsShareWordsDeletionsAndResolveConflicts()
		{
			using (var host = new ServiceHost())
			{
				Uri uri = host.Register("customdictionary", new CustomDictionaryHandler());
				var a = new WordStore();
				var b = new WordStore();
				SyncId id = SyncId.CreateTruncatedSyncId("en", "colour");
				a.Add(new WordSyncItem(id, false, null, "colour", null, DateTimeOffset.UtcNow));
				// Store a uploads the word, then store b, which starts empty, downloads it.
				Assert.Equal(SyncResult.Success, Sync(uri, a));
				Assert.Equal(SyncResult.Success, Sync(uri, b));
				Assert.Equal("colour", ((WordSyncItem) b.Items[id.Render()]).Word);

				// both edit the same word; the later edit wins on both sides
				a.Add(new WordSyncItem(id, false, a.Items[id.Render()].Version, "color", null, DateTimeOffset.UtcNow.AddMinutes(1)));
				Sync(uri, a);
				// a's edit is stamped a minute ahead, so it counts as the later edit even though
				// b's edit is made afterwards.
				b.Add(new WordSyncItem(id, false, b.Items[id.Render()].Version, "colr", null, DateTimeOffset.UtcNow));
				Assert.Equal(SyncResult.Success, Sync(uri, b));
				Assert.Equal("color", ((WordSyncItem) b.Items[id.Render()]).Word);

				// A delete stores a TombstoneSyncItem under the same id. After b uploads it and a
				// syncs, a's entry reads as deleted.
				b.Add(new TombstoneSyncItem(id, b.Items[id.Render()].Version, null, DateTimeOffset.UtcNow.AddMinutes(2)));
				Sync(uri, b);
				Sync(uri, a);
				Assert.True(a.Items[id.Render()].IsDeleted);
			}
		}

		[Fact]
		public void SyncIdAndWordRules()
		{
			// A SyncId renders as language, slash, word. Parse takes that form back, and TryParse
			// returns null unless there is exactly one slash.
			Assert.Equal("en/colour", SyncId.CreateTruncatedSyncId("en", "colour").Render());
			Assert.Equal(SyncId.Parse("en/colour"), SyncId.CreateTruncatedSyncId("en", "colour"));
			Assert.Null(SyncId.TryParse("en"));
			Assert.Null(SyncId.TryParse("en/a/b"));
			// Words may not contain '/', the language must be a short code such as "en", and a
			// word of 101 characters is refused.
			Assert.Throws<ArgumentException>(() => SyncId.CreateTruncatedSyncId("en", "a/b"));
			Assert.Throws<ArgumentException>(() => SyncId.CreateTruncatedSyncId("english", "colour"));
			Assert.Throws<ArgumentException>(() => new WordSyncItem(SyncId.Parse("en/x"), false, null, new string('x', 101), null, DateTimeOffset.UtcNow));
			Assert.False(ClientIdUtility.IsValidClientId("Client 1"));
		}

		static SyncResult Sync(Uri uri, WordStore store)
		{
			// The store is handed over through a factory, and the document client is new for each
			// round, so only the store and the server carry state between syncs.
			var client = new CustomDictionarySyncClient(() => store, new CustomDictionaryDocumentClient(uri, Settings("user1")), null, null);
			return client.SyncAsync(SyncPurpose.Normal, WorkState.None).Result;
		}

		static JsonWebServiceClientSettings Settings(string user)
		{
			return new JsonWebServiceClientSettings { RequestSettings = new WebServiceRequestSettings { AuthorizationHeader = user } };
		}

		/// <summary>
		/// A word store kept in memory, in the place of 018's SQLite one: each word with its sync state.
		/// </summary>
		sealed class WordStore : CustomDictionarySyncClientRepository
		{
			/// <summary>
			/// Items are keyed by rendered SyncId and hold the latest local or server copy; the
			/// tests read this dictionary directly.
			/// </summary>
			public readonly Dictionary<string, SyncItem> Items = new Dictionary<string, SyncItem>();
			/// <summary>
			/// Per-item sync state is kept beside Items, so replacing an item does not lose its
			/// state.
			/// </summary>
			readonly Dictionary<string, SyncItemState> m_states = new Dictionary<string, SyncItemState>();
			readonly Dictionary<string, DateTimeOffset> m_uploads = new Dictionary<string, DateTimeOffset>();
			string m_serverId, m_clientId, m_milestone, m_serverRevision;

			/// <summary>
			/// Local edits always mark the item Modified, so the next sync submits it.
			/// </summary>
			public void Add(SyncItem item)
			{
				Items[item.RenderedSyncId] = item;
				m_states[item.RenderedSyncId] = SyncItemState.Modified;
			}

			/// <summary>
			/// ToList takes a snapshot, so later changes to Items during the sync cannot disturb
			/// the list handed back.
			/// </summary>
			protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems) =>
				Items.Values.Where(x => m_states[x.RenderedSyncId] == SyncItemState.Modified || (includeErrorItems && m_states[x.RenderedSyncId] == SyncItemState.SubmitError)).ToList();
			protected override void IntegrateItemCore(SyncItem item, string uploadId)
			{
				Items[item.RenderedSyncId] = item;
				// An item integrated with an upload id stays Modified so it is submitted again;
				// with no upload id it came from the server and is Synced.
				m_states[item.RenderedSyncId] = uploadId == null ? SyncItemState.Synced : SyncItemState.Modified;
			}
			protected override SyncItemState SetItemAsSyncedCore(SyncId parsedId, long version, int epoch, string uploadId)
			{
				SyncItem item = Items[parsedId.Render()];
				// Rebuilds the stored item with the server's version and epoch, keeping its word
				// or tombstone kind and its modified date.
				Items[item.RenderedSyncId] = item is WordSyncItem word ? (SyncItem) new WordSyncItem(parsedId, false, version, word.Word, epoch, item.ModifiedDate) : new TombstoneSyncItem(parsedId, version, epoch, item.ModifiedDate);
				// Returns the state just set, which is always Synced here.
				return m_states[item.RenderedSyncId] = SyncItemState.Synced;
			}
			protected override void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId)
			{
				foreach (SyncId id in syncIds)
					m_states[id.Render()] = SyncItemState.SubmitError;
			}
			protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds) => syncIds.Select(x => Items[x.Render()]).ToList().AsReadOnly();
			/// <summary>
			/// This store does not track epoch resets, internal ids or download errors, so these
			/// hooks do nothing or return nothing.
			/// </summary>
			protected override void SetItemsAsModifiedAfterEpochCore(int? epoch) { }
			protected override void SetSyncIdForItemCore(long internalId, SyncId syncId, long version) { }
			protected override ReadOnlyCollection<SyncId> GetDownloadErrorItemSyncIdsCore() => new List<SyncId>().AsReadOnly();
			protected override bool HasItemsWithStateCore(SyncItemState state) => m_states.ContainsValue(state);
			protected override void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time) => m_uploads[uploadId] = time;
			protected override void DeleteUploadCore(string uploadId) => m_uploads.Remove(uploadId);
			/// <summary>
			/// With no cutoff every upload id is returned; otherwise only those stored strictly
			/// before it.
			/// </summary>
			protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan) => m_uploads.Where(x => olderThan == null || x.Value < olderThan).Select(x => x.Key).ToList().AsReadOnly();
			/// <summary>
			/// The server id, client id, milestone and server revision are kept as plain fields
			/// between sync rounds.
			/// </summary>
			protected override string GetServerIdCore() => m_serverId;
			protected override void SetServerIdCore(string serverId) => m_serverId = serverId;
			protected override string GetClientIdCore() => m_clientId;
			protected override void SetClientIdCore(string clientId) => m_clientId = clientId;
			protected override string GetMilestoneCore() => m_milestone;
			protected override void SetMilestoneCore(string milestone) => m_milestone = milestone;
			protected override string GetServerRevisionCore() => m_serverRevision;
			protected override void SetServerRevisionCore(string serverRevision) => m_serverRevision = serverRevision;
		}
	}
}
