using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using Lorvinix.AtlasServices.Client;
using Lorvinix.AtlasServices.Client.Dtos;
using Lorvinix.SendToKindle.Client;
using Lorvinix.Sync.Client;
using ServiceStandIns;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Atlas;
using Sytato.Globalization;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Tests
{
	/// <summary>
	/// 018 jobs that go through the service stand-in host: Send to Kindle, the atlas manager and its search, per-user data sync,
	/// device registration.
	/// </summary>
	public sealed class DigitalLibraryServiceJobsTests : IDisposable
	{
		readonly string m_folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dl-svc-" + Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose()
		{
			try { Directory.Delete(m_folder, true); } catch (IOException) { }
		}

		// Link the reader's Kindle, send a book, poll the job while the service e-mails it.
		[Fact]
		public void SendToKindleLinksSendsAndPollsToTheEnd()
		{
			using (var host = new ServiceHost())
			using (var group = new AsyncWorkGroup())
			{
				var handler = new SendToKindleHandler();
				handler.AvailableResources.Add("LLS$X");
				Uri uri = host.Register("sendtokindle", handler);
				var manager = new SendToKindleManager(uri, new WebServiceRequestSettings { AuthorizationHeader = "5" });
				SendToKindleManager.PollingDelay = TimeSpan.FromMilliseconds(50);
				manager.Start(group, true);

				bool linked = false;
				AsyncWorkToken token = null;
				manager.LinkAccount("reader@kindle.com", () => linked = true, null, ref token);
				PumpUntil(() => linked);
				string email = null;
				manager.RetrieveKindleAccountEmail(x => email = x);
				PumpUntil(() => email != null);
				Assert.Equal("reader@kindle.com", email);

				string jobId = null;
				manager.CreateTask("LLS:X", x => jobId = x, () => { });
				PumpUntil(() => jobId != null);
				bool? sent = null;
				manager.PollTask(jobId, x => sent = x, () => { });
				Assert.True(new SendToKindleAdminClient(uri, new JsonWebServiceClientSettings()).ChangeJobState(jobId, "emailed").NoContent);
				PumpUntil(() => sent != null);
				Assert.True(sent);

				SendToKindleState? state = null;
				manager.RetrieveMostRecentTaskForResource("LLS:X", (x, date, id) => state = x, () => { });
				PumpUntil(() => state != null);
				Assert.Equal(SendToKindleState.Sent, state);
			}
		}

		// Going online fetches the service's story map into the cache and indexes it; the map is found by a word of its
		// title and by its search reference of the lowest priority (1), and a second manager that stays offline still lists
		// it from the cache.
		[Fact]
		public void AtlasManagerSynchronizesMapsAndSearchesThem()
		{
			using (var host = new ServiceHost())
			{
				Uri uri = host.Register("atlas", new AtlasHandler());
				var settings = new WebServiceRequestSettings { AuthorizationHeader = "user1" };
				var acts134 = Sytato.DataTypes.CommonDataTypes.Bible.CreateReference(Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Acts, 13, 4);
				PublishStoryMap(uri, settings, "LLS:PAUL", "Journeys of Paul", "[{\"reference\":\"" + acts134.SaveToString() + "\",\"priority\":1}]");
				PublishStoryMap(uri, settings, "LLS:EXODUS", "The Exodus");
				string strId;

				using (var manager = CreateAtlasManager(uri, settings))
				{
					var done = new ManualResetEventSlim();
					manager.SynchronizationCompleted += (s, e) => done.Set();
					manager.GoOnline();
					Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
					Assert.Null(manager.LastSynchronizationException);

					AtlasMapItemCollection maps = manager.GetMapItemCollection();
					Assert.Equal(new[] { "Journeys of Paul", "The Exodus" }, maps.Select(x => x.MapInfo.Title).OrderBy(x => x));
					AtlasMapItem found = maps.GetMapsMatchingSearchQuery(QueryParser.Parse("Paul"), WorkState.None).Single();
					Assert.Equal("Journeys of Paul", found.MapInfo.Title);
					var query = new Sytato.SearchEngine.TermQueryNode(new Sytato.SearchEngine.DataTypeReferenceQueryTerm(acts134, Sytato.SearchEngine.DataTypeReferenceMatch.Intersect, false, null, null));
					Assert.Equal("Journeys of Paul", Assert.Single(maps.GetMapsMatchingSearchQuery(query, WorkState.None)).MapInfo.Title);
					strId = found.MapInfo.MapIdentifier.Id;
				}
				using (var offline = CreateAtlasManager(uri, settings))
					Assert.Equal("Journeys of Paul", offline.GetMapItem(strId).MapInfo.Title);
			}
		}

		// A history item visited on one computer reaches another one of the same user through the sync service.
		[Fact]
		public void HistorySyncsToAnotherComputer()
		{
			using (var host = new ServiceHost())
			{
				SetAppSetting("SecureHistorySyncBaseUri", host.Register("sync", new SyncServiceHandler()).AbsoluteUri);
				var settings = new WebServiceRequestSettings { AuthorizationHeader = "u1" };
				using (var first = new HistoryManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(Directory.CreateDirectory(Path.Combine(m_folder, "a")).FullName)))
				{
					first.CreateNewHistoryItem("Genesis 1:1", "Bible", new ParametersDictionary("ref", "Gen 1:1"));
					PumpUntil(() => first.GetHistoryItems().Count == 1);
					Assert.Equal(SyncResult.Success, first.CreateSyncClient(settings, null).SyncAsync(SyncPurpose.Normal, WorkState.None).Result);
				}
				using (var second = new HistoryManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(Directory.CreateDirectory(Path.Combine(m_folder, "b")).FullName)))
				{
					Assert.Equal(SyncResult.Success, second.CreateSyncClient(settings, null).SyncAsync(SyncPurpose.Normal, WorkState.None).Result);
					HistoryItem item = second.GetHistoryItems().Single();
					Assert.Equal("Genesis 1:1", item.Title);
					Assert.Equal("Gen 1:1", item.AppCommand["ref"]);
				}
			}
		}

		// A device created for the user, then an application registered on it; after each, the device and registration
		// lists are refreshed before the new id is handed back.
		[Fact]
		public void DeviceRegistrationCreatesADeviceAndRegistersAnApplication()
		{
			using (var host = new ServiceHost())
			using (var client = new DeviceRegistrationClient())
			{
				var handler = new DeviceServicesHandler();
				handler.AddApplication("Reader", true);
				SetAppSetting("SecureDeviceServicesUri", host.Register("deviceservices", handler).AbsoluteUri);
				client.SetWebServiceRequestSettings(new WebServiceRequestSettings { AuthorizationHeader = "u1" });

				string strDeviceId = null;
				client.CreateOrUpdateDeviceInfo("hw-1", "Laptop", "Windows", "Windows 10", "Study", x => strDeviceId = x ?? "");
				PumpUntil(() => strDeviceId != null);
				Assert.Equal(strDeviceId, client.Devices.Single().DeviceId);
				Assert.Empty(client.Registrations);

				string strRegistrationId = null;
				client.CreateOrUpdateDeviceRegistration(strDeviceId, "Reader", "1.0", x => strRegistrationId = x ?? "");
				PumpUntil(() => strRegistrationId != null);
				DeviceRegistrationInfo registration = client.Registrations.Single();
				Assert.Equal(new[] { strRegistrationId, strDeviceId, "Reader" }, new[] { registration.RegistrationId, registration.DeviceId, registration.Name });
			}
		}

		// A device registration whose service cannot be reached still answers: the callback gets null.
		[Fact]
		public void DeviceRegistrationAnswersNullWhenTheServiceFails()
		{
			using (var client = new DeviceRegistrationClient())
			{
				var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
				listener.Start();
				int port = ((IPEndPoint) listener.LocalEndpoint).Port;
				listener.Stop();
				SetAppSetting("SecureDeviceServicesUri", "http://127.0.0.1:" + port + "/deviceservices/");
				client.SetWebServiceRequestSettings(new WebServiceRequestSettings { AuthorizationHeader = "u1" });

				bool answered = false;
				string strDeviceId = "";
				client.CreateOrUpdateDeviceInfo("hw-1", "Laptop", "Windows", "Windows 10", "Study", x => { strDeviceId = x; answered = true; });
				PumpUntil(() => answered);
				Assert.Null(strDeviceId);
			}
		}

		private AtlasManager CreateAtlasManager(Uri uri, WebServiceRequestSettings settings)
		{
			return new AtlasManager(uri, ConnectorProviderFactory.CreateLocalFileDatabaseFactory(m_folder), settings, m_folder, new NoEntityTitles());
		}

		// The staged definition is posted as JSON: the admin client's staged DTO has no language, which a story map needs.
		private static void PublishStoryMap(Uri uri, WebServiceRequestSettings settings, string strMapId, string strTitle, string strSearchReferencesJson = "[]")
		{
			string strId = strMapId.Replace(':', '$');
			using (var web = new WebClient())
			{
				web.Headers["Authorization"] = settings.AuthorizationHeader;
				web.Headers["Content-Type"] = "application/json";
				web.UploadString(new Uri(uri, "admin/maps/stage/" + strId), "{\"resourceId\":\"" + strMapId + "\",\"kind\":\"StoryMap\",\"language\":\"en\",\"title\":\"" + strTitle +
					"\",\"richTextTitle\":\"" + strTitle + "\",\"styleIds\":[\"terrain\"],\"bounds\":{\"upperLeft\":{\"latitude\":40,\"longitude\":30},\"lowerRight\":{\"latitude\":30,\"longitude\":40}},\"defaultCenter\":{\"latitude\":35,\"longitude\":35},\"defaultZoom\":5,\"minZoom\":1,\"maxZoom\":9,\"importance\":1,\"categories\":[],\"searchReferences\":" + strSearchReferencesJson + "}");
			}
			AtlasClient admin = AtlasClient.CreateAdminAtlasClient(uri, new JsonWebServiceClientSettings { RequestSettings = settings }, "Staged");
			Assert.True(admin.UploadHotspotFeaturesAsync(strMapId, "1", "terrain", new ReadOnlyCollection<HotSpotFeatureDto>(new[] { new HotSpotFeatureDto { Key = "city", Feature = "{}" } })).Result.OK);
			Assert.True(admin.MarkMapAsCompleteAsync(strMapId, "1").Result.OK);
			Assert.True(admin.PublishMapAsync(strMapId).Result.OK);
		}

		/// <summary>
		/// Points an appSettings key (as the programs' .config files hold them) at the stand-in host of this test (its port
		/// is known only at run time).
		/// </summary>
		internal static void SetAppSetting(string strKey, string strValue)
		{
			// Mono's configuration system reads appSettings afresh from the one Configuration it keeps (RefreshSection does
			// nothing there), so the key is set in that Configuration.
			object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			var config = (Configuration) system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system);
			config.AppSettings.Settings.Remove(strKey);
			config.AppSettings.Settings.Add(strKey, strValue);
		}

		/// <summary>
		/// Runs the dispatcher of this thread (where the managers' callbacks land) until the condition holds.
		/// </summary>
		internal static void PumpUntil(Func<bool> done)
		{
			var watch = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "timed out");
				var frame = new DispatcherFrame();
				Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => ((DispatcherFrame) f).Continue = false), frame);
				Dispatcher.PushFrame(frame);
				Thread.Sleep(10);
			}
		}

		private sealed class NoEntityTitles : IBibleKnowledgebaseEntityTitleProvider
		{
			public string GetEntityTitle(BibleKnowledgebaseReference reference, Culture culture) { return null; }
		}
	}
}
