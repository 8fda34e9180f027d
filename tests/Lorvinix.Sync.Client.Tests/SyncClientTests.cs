/*
 * Integration tests for two note stores of one user that sync through a ServiceHost. Its sync
 * handler can be told to fail submits, page downloads, or behave as if restored from a backup.
 * Each test instance gets a temp folder, the host, one handler and stores A and B. Sync builds a
 * new service and client for every call, so only the store files and the handler keep state
 * between syncs. Outcomes are checked through the SyncResult returned and through each store's
 * Get, which reads a note's text and state.
 */
using System;
using System.IO;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.Sync.Client.Tests
{
	/// <summary>
	/// Two clients of one user sync their notes stores through the sync service stand-in, as the program's
	/// managers join them: new SyncClient(store, new JsonSyncService&lt;T&gt;(uri, store.ClientId, settings), settings).
	/// </summary>
	public sealed class SyncClientTests : IDisposable
	{
		public SyncClientTests()
		{
			Directory.CreateDirectory(m_folder);
			m_host = new ServiceHost();
			// The handler is registered as "sync", and the client posts to "notes/sync" resolved
			// against the URI the host returns.
			m_uri = new Uri(m_host.Register("sync", m_handler), "notes/sync");
			m_a = new NotesStore(Path.Combine(m_folder, "a.db"));
			m_b = new NotesStore(Path.Combine(m_folder, "b.db"));
		}

		public void Dispose()
		{
			m_a.Dispose();
			m_b.Dispose();
			m_host.Dispose();
			Directory.Delete(m_folder, true);
		}

		[Fact]
		public void NewItemSyncsUpAndDownToSecondClient()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			Assert.Equal(SyncResult.Success, Sync(m_a));
			// State 0 after a successful upload shows that the note is no longer waiting to be
			// sent.
			Assert.Equal(Tuple.Create("hello", 0), m_a.Get("n1"));

			Assert.Equal(SyncResult.Success, Sync(m_b));
			Assert.Equal(Tuple.Create("hello", 0), m_b.Get("n1"));
		}

		[Fact]
		public void EditReachesOtherClient()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			Sync(m_a);
			Sync(m_b);

			m_b.Save("n1", "edited", DateTimeOffset.Now);
			Assert.Equal(SyncResult.Success, Sync(m_b));
			Assert.Equal(SyncResult.Success, Sync(m_a));
			Assert.Equal(Tuple.Create("edited", 0), m_a.Get("n1"));
		}

		[Fact]
		public void ConflictKeepsTheVersionModifiedLast()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			Sync(m_a);
			Sync(m_b);

			// B edits later but syncs last: its submit meets A's newer server version, the server
			// recommends B's edit, and B submits it again
			m_a.Save("n1", "from a", DateTimeOffset.Now.AddMinutes(1));
			m_b.Save("n1", "from b", DateTimeOffset.Now.AddMinutes(2));
			// A syncs first, so the server holds "from a". Its third sync pulls down B's edit,
			// which won because it was made at +2 minutes against A's +1.
			Assert.Equal(SyncResult.Success, Sync(m_a));
			Assert.Equal(SyncResult.Success, Sync(m_b));
			Assert.Equal(SyncResult.Success, Sync(m_a));
			Assert.Equal(Tuple.Create("from b", 0), m_a.Get("n1"));
			Assert.Equal(Tuple.Create("from b", 0), m_b.Get("n1"));

			// an older edit that syncs last loses to the server's version
			m_a.Save("n1", "newer", DateTimeOffset.Now.AddMinutes(4));
			m_b.Save("n1", "older", DateTimeOffset.Now.AddMinutes(3));
			Sync(m_a);
			Assert.Equal(SyncResult.Success, Sync(m_b));
			Assert.Equal(Tuple.Create("newer", 0), m_b.Get("n1"));
		}

		[Fact]
		public void DeletedItemIsDeletedOnOtherSide()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			Sync(m_a);
			Sync(m_b);

			m_b.Delete("n1");
			Assert.Equal(SyncResult.Success, Sync(m_b));
			// After B syncs its soft-deleted note, Get returns null, as it does for both a missing
			// row and a deleted one.
			Assert.Null(m_b.Get("n1"));
			Assert.Equal(SyncResult.Success, Sync(m_a));
			Assert.Null(m_a.Get("n1"));
		}

		[Fact]
		public void ServerErrorOnSubmitLeavesItemMarkedForRetry()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			// While submits fail, the sync reports ServerUnavailable and the note stays Modified.
			// That is why the following sync sends it again.
			m_handler.FailSubmits = true;
			Assert.Equal(SyncResult.ServerUnavailable, Sync(m_a));
			Assert.Equal(Tuple.Create("hello", (int) SyncClientItemState.Modified), m_a.Get("n1"));

			m_handler.FailSubmits = false;
			Assert.Equal(SyncResult.Success, Sync(m_a));
			Sync(m_b);
			Assert.Equal(Tuple.Create("hello", 0), m_b.Get("n1"));
		}

		[Fact]
		public void CompressedSubmitReachesServer()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			// This service compresses request bodies, and the upload must still reach B intact.
			var service = new JsonSyncService<NoteItem>(m_uri, m_a.ClientId, new WebServiceRequestSettings(), null) { CompressesRequestContent = true };
			Assert.Equal(SyncResult.Success, new SyncClient(m_a, service, null).SyncAsync(SyncPurpose.Normal, WorkState.None).Result);
			Sync(m_b);
			Assert.Equal(Tuple.Create("hello", 0), m_b.Get("n1"));
		}

		[Fact]
		public void UnreachableServerIsUnavailable()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			// The URI points away from the ServiceHost. The sync reports ServerUnavailable and
			// leaves the note Modified.
			var service = new JsonSyncService<NoteItem>(new Uri("http://127.0.0.1:1/notes/sync"), m_a.ClientId, new WebServiceRequestSettings());
			Assert.Equal(SyncResult.ServerUnavailable, new SyncClient(m_a, service, null).SyncAsync(SyncPurpose.Normal, WorkState.None).Result);
			Assert.Equal((int) SyncClientItemState.Modified, m_a.Get("n1").Item2);
		}

		[Fact]
		public void SyncInfoIsKeptAcrossReopening()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			Sync(m_a);
			string clientId = m_a.ClientId;
			string serverId = m_a.GetSyncInfo("ServerId");
			string milestone = m_a.GetSyncInfo("LastKnownItemMilestone");
			Assert.NotNull(serverId);
			Assert.NotNull(milestone);
			// The store is disposed so that the same file can be reopened. m_a is not readonly so
			// the reopened store can replace it and be disposed by the class.
			m_a.Dispose();

			m_a = new NotesStore(Path.Combine(m_folder, "a.db"));
			Assert.Equal(clientId, m_a.ClientId);
			Assert.Equal(serverId, m_a.GetSyncInfo("ServerId"));
			Assert.Equal(SyncResult.Success, Sync(m_a));
			// Syncing the reopened store with nothing new on the server leaves the milestone
			// unchanged and reports no changed items.
			Assert.Equal(milestone, m_a.GetSyncInfo("LastKnownItemMilestone"));
			Assert.Equal(0, m_a.ChangedReports);
		}

		[Fact]
		public void ServerRestoredFromBackupGetsItemsAgain()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			Sync(m_a);
			string serverId = m_a.GetSyncInfo("ServerId");
			// After this call the handler no longer accepts the server id that A has stored.
			m_handler.RestoreFromBackup();

			// the old server id is refused; the client takes the new one and submits its items again
			m_a.Save("n2", "second", DateTimeOffset.Now);
			Assert.Equal(SyncResult.Success, Sync(m_a));
			Assert.NotEqual(serverId, m_a.GetSyncInfo("ServerId"));
			Sync(m_b);
			Assert.Equal(Tuple.Create("hello", 0), m_b.Get("n1"));
			Assert.Equal(Tuple.Create("second", 0), m_b.Get("n2"));
		}

		[Fact]
		public void DownloadPagesThroughPartialResults()
		{
			// With a page size of 1 and three notes, B's download needs more than one page, so the
			// last note arriving shows that all pages were read.
			m_handler.PageSize = 1;
			for (int i = 0; i < 3; i++)
				m_a.Save("n" + i, "t" + i, DateTimeOffset.Now);
			Sync(m_a);
			Assert.Equal(SyncResult.Success, Sync(m_b));
			Assert.Equal(Tuple.Create("t2", 0), m_b.Get("n2"));
		}

		[Fact]
		public void RevisionTokensFollowSubmitsButNotDownloads()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			var token = m_a.Tokens.GetToken("n1", null);
			Sync(m_a);
			Assert.NotNull(token.RevisionNumber);

			// a document loaded before the server's newer version came in stays based on its revision
			long? loaded = token.RevisionNumber;
			Sync(m_b);
			m_b.Save("n1", "edited", DateTimeOffset.Now);
			Sync(m_b);
			Sync(m_a);
			m_a.Save("n1", "again", DateTimeOffset.Now);
			Sync(m_a);
			// The token still holds that revision after A downloads B's edit and then submits its
			// own, as the test's name says.
			Assert.Equal(loaded, token.RevisionNumber);
		}

		[Fact]
		public void UserEventsDecideWhetherToDownload()
		{
			// The update succeeded and "Notes" has a revision, so B can compare it with the
			// revision seen on its last sync.
			var events = new UserEvents { LastUpdateSucceeded = true, Revision = Guid.NewGuid() };
			int downloadRequests = 0;
			var clientB = CreateClient(m_b, events);
			clientB.SyncDownloadRequested += (s, e) => downloadRequests++;
			Assert.Equal(SyncResult.Success, clientB.SyncAsync(SyncPurpose.Normal, WorkState.None).Result);

			// the server's revision of "Notes" is unchanged: B doesn't ask for changes
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			Sync(m_a);
			// The "Notes" revision is unchanged, so B does not download and n1 stays absent.
			clientB.SyncAsync(SyncPurpose.Normal, WorkState.None).Wait();
			Assert.Null(m_b.Get("n1"));

			events.Revision = Guid.NewGuid();
			// A change reported for any other event name does not raise SyncDownloadRequested.
			events.Raise("Other");
			Assert.Equal(0, downloadRequests);
			events.Raise("Notes");
			Assert.Equal(1, downloadRequests);
			// After the request, B's next sync downloads the note.
			clientB.SyncAsync(SyncPurpose.Normal, WorkState.None).Wait();
			Assert.Equal(Tuple.Create("hello", 0), m_b.Get("n1"));
		}

		sealed class UserEvents : IUserEventManager
		{
			public event EventHandler<GenericEventArgs<UserEventManagerUpdate>> Updated;

			public bool? LastUpdateSucceeded { get; set; }

			public Guid Revision { get; set; }

			/// <summary>
			/// Only "Notes" has a revision; any other name gets null.
			/// </summary>
			public Guid? GetEventRevision(string eventName) => eventName == "Notes" ? Revision : default(Guid?);

			/// <summary>
			/// Raises Updated with a read-only list holding the one event name.
			/// </summary>
			public void Raise(string changedEvent) => Updated?.Invoke(this, new GenericEventArgs<UserEventManagerUpdate>(new UserEventManagerUpdate(new[] { changedEvent }.ToList().AsReadOnly())));
		}

		[Fact]
		public void LocalChangeAsksForSyncUp()
		{
			var client = CreateClient(m_a);
			int requests = 0;
			client.SyncUploadRequested += (s, e) => requests++;
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			// One Save raises exactly one upload request through the store's modification event.
			Assert.Equal(1, requests);
			Assert.Equal("Notes", client.ShortName);
		}

		[Fact]
		public void PatchedEditSyncsUpAndDown()
		{
			m_a.Patches = true;
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			Sync(m_a);
			Sync(m_b);
			m_a.Save("n1", "edited", DateTimeOffset.Now);
			Assert.Equal(SyncResult.Success, Sync(m_a));
			Sync(m_b);
			Assert.Equal(Tuple.Create("edited", 0), m_b.Get("n1"));

			// a patch against a version the server doesn't hold is refused; the item goes up whole next time
			m_a.Save("n1", "third", DateTimeOffset.Now);
			// The stored patch is rewritten so that it no longer matches the server's copy. The
			// first sync leaves n1 Modified, and the second sends the note whole.
			m_a.Execute("update SyncItemsToPatch set Json = replace(Json, 'edited', 'third')");
			Sync(m_a);
			Assert.Equal(Tuple.Create("third", (int) SyncClientItemState.Modified), m_a.Get("n1"));
			Sync(m_a);
			Sync(m_b);
			Assert.Equal(Tuple.Create("third", 0), m_b.Get("n1"));
		}

		[Fact]
		public void IntegrateHooksResolveConflict()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			Sync(m_a);
			Sync(m_b);

			// the server recommends B's newer edit, but B's store keeps the server's version
			m_b.KeepsServerVersion = true;
			m_a.Save("n1", "from a", DateTimeOffset.Now.AddMinutes(1));
			m_b.Save("n1", "from b", DateTimeOffset.Now.AddMinutes(2));
			Sync(m_a);
			Assert.Equal(SyncResult.Success, Sync(m_b));
			// Exactly one conflict was seen and its recommendation was ChooseOurs. Because the
			// hook swapped in the conflicting item, B still ends with "from a".
			Assert.Equal(SyncConflictResolution.ChooseOurs, m_b.Conflicts.Single());
			Assert.NotEqual(0, m_b.IntegratedSubmitResults);
			Assert.Equal(Tuple.Create("from a", 0), m_b.Get("n1"));
		}

		[Fact]
		public void MigratedSyncInfoKeepsContractVersionAndResubmits()
		{
			string path = Path.Combine(m_folder, "m.db");
			// SyncInfo is seeded with the upgraded server id and the arguments 5 and 2. The next
			// assertions read the 2 back as the contract version.
			var store = new NotesStore(path, c => c.CreateSyncInfoTableWithServerId(MigrationUtility.UpgradedSyncServerId, 5, 2));
			store.Execute("insert or replace into SyncInfo (Key, Value) values ('upgrade', '1')");
			// The note looks synced, with state 0 and revision 5, so only the server id change can
			// make it go up again.
			store.Execute("insert into Notes (Id, Text, IsDeleted, SyncState, SyncRevision) values ('n1', 'old', 0, 0, 5)");
			Assert.Equal(2, store.ContractVersion);
			// The new contract version is written to SyncInfo and must still be there after
			// reopening.
			store.ContractVersion = 3;
			string clientId = store.ClientId;
			store.Dispose();

			store = new NotesStore(path);
			Assert.Equal(3, store.ContractVersion);
			Assert.Equal(clientId, store.ClientId);
			Assert.Equal(MigrationUtility.UpgradedSyncServerId, store.GetSyncInfo("ServerId"));

			// the host doesn't know the upgraded server id: the store takes the host's and submits its items again
			Assert.Equal(SyncResult.Success, Sync(store));
			Sync(m_b);
			Assert.Equal(Tuple.Create("old", 0), m_b.Get("n1"));
			store.Dispose();
		}

		[Fact]
		public void DetectMismatchesReportsAndCorrectsClient()
		{
			m_a.Save("n1", "hello", DateTimeOffset.Now);
			Sync(m_a);
			// The text is changed behind the repository's back with the state left at 0, so the
			// client and server copies disagree.
			m_a.Execute("update Notes set Text = 'changed' where Id = 'n1'");

			var reporter = new MismatchReporter();
			SyncClient client = CreateClient(m_a);
			// ReportOnly returns true and passes the client JSON first and the server JSON second,
			// without changing the note.
			Assert.True(client.DetectMismatches(WorkState.None, SyncMismatchBehavior.ReportOnly, reporter));
			Assert.Contains("changed", reporter.Mismatches.Single().Item1);
			Assert.Contains("hello", reporter.Mismatches.Single().Item2);

			// CorrectClient writes the server's copy over the local one. Afterwards a report-only
			// check finds nothing and returns false.
			Assert.True(client.DetectMismatches(WorkState.None, SyncMismatchBehavior.CorrectClient, reporter));
			Assert.Equal(Tuple.Create("hello", 0), m_a.Get("n1"));
			Assert.False(client.DetectMismatches(WorkState.None, SyncMismatchBehavior.ReportOnly, reporter));
		}

		private sealed class MismatchReporter : ISyncMismatchReporter
		{
			public System.Collections.Generic.List<Tuple<string, string>> Mismatches { get; } = new System.Collections.Generic.List<Tuple<string, string>>();

			public void OnMismatch(string clientItemJson, string serverItemJson) => Mismatches.Add(Tuple.Create(clientItemJson, serverItemJson));
		}

		private SyncResult Sync(NotesStore store)
		{
			// Result blocks until the sync finishes. Each call uses a new client over the same
			// store.
			return CreateClient(store).SyncAsync(SyncPurpose.Normal, WorkState.None).Result;
		}

		private SyncClient CreateClient(NotesStore store, IUserEventManager userEvents = null)
		{
			var service = new JsonSyncService<NoteItem>(m_uri, store.ClientId, new WebServiceRequestSettings());
			// UserEventName "Notes" is the event name that UserEvents gives a revision for; a null
			// manager leaves user events unused.
			return new SyncClient(store, service, new SyncClientSettings { UserEventManager = userEvents, UserEventName = "Notes" });
		}

		/// <summary>
		/// Each test instance gets its own temp folder, named with a GUID in "N" form.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "SyncClientTests-" + Guid.NewGuid().ToString("N"));
		readonly ServiceHost m_host;
		readonly SyncServiceHandler m_handler = new SyncServiceHandler();
		readonly Uri m_uri;
		NotesStore m_a;
		readonly NotesStore m_b;
	}
}
