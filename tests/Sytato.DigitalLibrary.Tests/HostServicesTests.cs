/*
 * Tests clients that reach a local HTTP host on the fixed port c_port: a Freebase topic search,
 * statistics posted to a feedback service, Atom item sync between two clients, and the sync
 * manager's background upload. Each test starts its own ServiceHost and registers a handler under
 * a path name before it creates the client, so the handler is in place before the first request.
 * Temporary folders are made per test and removed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ServiceStandIns;
using Sytato.DigitalLibrary.Freebase;
using Sytato.DigitalLibrary.Statistics;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.Utility;
using Sytato.Utility.Net;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// Jobs of 018 whose clients take their service from appSettings (App.config): the stand-in host serves on that
	/// port, so these tests share one class and run one at a time.
	/// </summary>
	public sealed class HostServicesTests
	{
		[Fact]
		public void FreebaseSearchFindsTopicsByName()
		{
			using (var host = new ServiceHost(c_port))
			{
				var handler = new FreebaseHandler();
				// Only the first topic carries a Wikipedia key; the third mentions Jerusalem only
				// in its description, so a search by name leaves it out.
				handler.AddTopic("/m/0j1", "Jerusalem", "City", "A city in the Middle East.", "/m/0i1", "/wikipedia/en_title/Jerusalem");
				handler.AddTopic("/m/0j2", "New Jerusalem", null, "The city of Revelation 21.", null);
				handler.AddTopic("/m/0b1", "Bethlehem", "City", "A town south of Jerusalem.", null);
				host.Register("freebase", handler);
				var client = new FreebaseClient(new StandardHttpWebRequestFactory("tests", null), new LanguageName("en"));

				// Topics named by the query come first; the one with a Wikipedia article leads.
				var results = client.Search("Jerusalem", 2);
				// With a limit of 2, only the two topics whose names contain the query come back.
				Assert.Equal(new[] { "Jerusalem", "New Jerusalem" }, results.Select(x => x.Name));
				Assert.Equal("Jerusalem", results[0].WikipediaArticleTitle);
				// The saved reference freebase.0j1 comes from the topic id /m/0j1 without its /m/
				// prefix.
				Assert.Equal("freebase.0j1", results[0].Reference.SaveToString());
				// Loading from the second result's reference gives back the same topic.
				Assert.Equal("New Jerusalem", client.LoadFromReference(results[1].Reference).Name);
			}
		}

		[Fact]
		public void StatisticsArePostedToTheFeedbackService()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dl-feedback-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (var host = new ServiceHost(c_port))
				{
					var handler = new FeedbackHandler();
					host.Register("feedback", handler);
					// The LorvinixId 42 is the value the posted report must carry in its
					// lorvinix-id attribute.
					var user = new User(null, new UserData(Path.Combine(folder, "Users"), "u1") { LorvinixId = "42" });
					using (var statistics = new StatisticsManager(folder, null, new StandardHttpWebRequestFactory("tests", null), user))
					{
						// A resource use is recorded and the manager put online before the polling
						// loop below waits up to 60 seconds.
						statistics.MarkResourceUse("LLS:A");
						statistics.Online = true;

						// The first post goes out once the timer first fires, 30 seconds after the start.
						for (int i = 0; i < 60 && handler.Reports.Count == 0; i++)
							System.Threading.Thread.Sleep(1000);
					}
					// The manager has been disposed on leaving its using block, and exactly one
					// report must have arrived.
					XElement report = handler.Reports.Single();
					Assert.Equal("client-feedback", report.Name.LocalName);
					Assert.Equal("42", (string) report.Attribute("lorvinix-id"));
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void AtomSyncUploadsDownloadsAndDuplicatesConflicts()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dl-atom-" + Guid.NewGuid().ToString("N"));
			try
			{
				using (var host = new ServiceHost(c_port))
				{
					host.Register("sync", new AtomSyncHandler());
					var user = new User(null, new UserData(Path.Combine(folder, "Users"), "u1") { LorvinixId = "42" });
					// Two clients of the same user, told apart by their GUIDs, act as two
					// computers.
					var first = new SyncClient(user, Guid.NewGuid(), null);
					var second = new SyncClient(user, Guid.NewGuid(), null);

					ISyncItem note = SyncItem.CreateRequest(Encoding.UTF8.GetBytes("<note>Ge 1:1</note>"));
					// The caller sets the id as a urn:uuid, and the upload keeps it, so Id and
					// SubmittedId match.
					note.Id = "urn:uuid:" + Guid.NewGuid();
					note.ItemType = "Note";
					note.Title = "Creation";
					note.SyncDate = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
					var uploaded = first.UpdateItems(new[] { TupleStruct.Create(note, ConflictResolutionStrategy.Duplicate) }).Single();
					Assert.Equal((note.Id, note.Id), (uploaded.Id, uploaded.SubmittedId));

					// Asking from DateTime.MinValue returns all of the user's items, here only the
					// note, with the server's sync date and the user's id as owner.
					var downloaded = second.GetItems(DateTime.MinValue, DateTime.MinValue, null, true).Single();
					Assert.Equal((note.Id, "Note", "Creation", uploaded.SyncDate, "42"), (downloaded.Id, downloaded.ItemType, downloaded.Title, downloaded.SyncDate, downloaded.OwnerId));
					// Asking from the upload's own sync date returns nothing, so an item whose
					// date equals the lower bound is excluded.
					Assert.Empty(second.GetItems(uploaded.SyncDate, DateTime.MinValue, null, true));

					// An edit made from the item's old sync date conflicts: kept beside the stored one under a new id.
					var duplicated = first.UpdateItems(new[] { TupleStruct.Create(note, ConflictResolutionStrategy.Duplicate) }).Single();
					// SubmittedId still names the id that was sent, while Id is the new one the
					// duplicate got.
					Assert.Equal(note.Id, duplicated.SubmittedId);
					Assert.NotEqual(note.Id, duplicated.Id);
				}
			}
			finally
			{
				// Nothing here creates the folder directly, so it may not exist.
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}

		// The sync manager's worker goes on after its first download: the change waiting on this computer is uploaded.
		[Fact]
		public void SyncManagerUploadsAfterItsFirstDownload()
		{
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dl-syncmgr-" + Guid.NewGuid().ToString("N"))).FullName;
			try
			{
				using (var host = new ServiceHost(c_port))
				using (var preferences = new PreferencesManager(folder))
				{
					host.Register("sync", new AtomSyncHandler());
					var user = new User(null, new UserData(Path.Combine(folder, "Users"), "u1") { LorvinixId = "42" });
					var source = new OneBookmarkSource();
					// The factory returns the same OneBookmarkSource on each call, so the test can
					// wait on that source's Uploaded event.
					using (SyncManager manager = SyncManager.CreateSyncManager(user, preferences, new Func<ISyncItemSource>[] { () => source }, null))
					{
						manager.Start(true);
						manager.SyncNow();
						// Start followed by SyncNow sets off a pass, and the test passes when
						// either upload callback sets Uploaded within 30 seconds.
						Assert.True(source.Uploaded.Wait(TimeSpan.FromSeconds(30)));
					}
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// An item source holding one bookmark changed here and not yet uploaded.
		/// </summary>
		private sealed class OneBookmarkSource : ISyncItemSource
		{
			/// <summary>
			/// Set by ItemUploaded and ItemUploadedWithConflict alike, so a conflict also counts as
			/// an upload.
			/// </summary>
			public readonly ManualResetEventSlim Uploaded = new ManualResetEventSlim();
			ISyncItem m_item = CreateItem();

			public SyncItemMetadata Metadata { get; } = new BookmarkMetadata();
			/// <summary>
			/// Exchange hands the item out once and leaves null, so later calls, even from other
			/// threads, find nothing left to upload.
			/// </summary>
			public ISyncItem GetItemToUpload() { return Interlocked.Exchange(ref m_item, null); }
			public DateTime? GetOldestSyncDate() { return null; }
			public IEnumerable<string> GetIdentifiersToNotify(ISyncItem syncItem) { return new string[0]; }
			public void ItemUploaded(string strSyncId, DateTime dtSyncDate) { Uploaded.Set(); }
			public void ItemUploadedWithConflict(string strOldSyncId, string strNewSyncId, string strNewTitle, DateTime dtSyncDate) { Uploaded.Set(); }
			public void ItemUploadedInvalid(string strId) { }
			public void ItemDownloaded(ISyncItem item, ISyncDownloadContext context) { }
			public void ResetPendingRequests() { }
			public void Flush() { }
			public void RaiseUpdatesReady(IEnumerable<string> seqInternalIds) { }
			public void RaiseUpdatesApplied(IEnumerable<string> seqInternalIds) { }
			/// <summary>
			/// These events take handlers and drop them, so no subscriber is ever called.
			/// </summary>
			public event EventHandler Changed { add { } remove { } }
			public event EventHandler<GenericEventArgs<IEnumerable<string>>> UpdatesReady { add { } remove { } }
			public event EventHandler<GenericEventArgs<IEnumerable<string>>> UpdatesApplied { add { } remove { } }

			/// <summary>
			/// Builds the bookmark with a fixed id, a fixed sync date and the item type that
			/// BookmarkMetadata reports, so it matches the Metadata property.
			/// </summary>
			static ISyncItem CreateItem()
			{
				ISyncItem item = SyncItem.CreateRequest(Encoding.UTF8.GetBytes("<bookmark/>"));
				item.Id = "bookmark:1";
				item.ItemType = new BookmarkMetadata().ItemType;
				item.Title = "Genesis";
				item.SyncDate = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				return item;
			}
		}

		/// <summary>
		/// The port the host listens on, shared by all four tests.
		/// </summary>
		const int c_port = 5180;
	}
}
