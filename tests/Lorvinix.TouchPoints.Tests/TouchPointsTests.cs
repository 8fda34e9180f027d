/*
 * Tests the touch points manager, the telemetry client and the log client against a
 * TouchPointsHandler on a ServiceHost. The test class itself supplies the callbacks for
 * registration id, online state, reporting level and request settings. Each test instance gets its
 * own temporary folder of SQLite files through a local file database factory, and the Execute and
 * Count helpers read those files directly to see what is still cached. Uploads happen in
 * background work, so assertions poll with WaitFor until the handler has the expected events or a
 * table has emptied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Lorvinix.TelemetryServices;
using Lorvinix.TouchPoints.Models.LogV2;
using Lorvinix.TouchPoints.Models.Telemetry;
using Lorvinix.TouchPoints.Services;
using Lorvinix.TouchPoints.V2.Client;
using Newtonsoft.Json.Linq;
using ServiceStandIns;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Xunit;

// 068's settings are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorvinix.TouchPoints.Tests
{
	// Runs 067, 068 and 070 against the events stand-in of stubs/ServiceHost; 068's settings point the event hosts at it.
	public sealed class TouchPointsTests : IDisposable, ITouchPointsManagerCallbacks, ITelemetryClientCallbacks
	{
		/// <summary>
		/// Every test starts pointed at the v2 path of the registered handler, and tests that need
		/// an endpoint that fails point elsewhere later.
		/// </summary>
		public TouchPointsTests()
		{
			Directory.CreateDirectory(m_folder);
			m_factory = ConnectorProviderFactory.CreateLocalFileDatabaseFactory(m_folder);
			m_events = m_host.Register("touchpoints", m_handler);
			PointAt(new Uri(m_events, "v2/"));
		}

		/// <summary>
		/// Telemetry is static, so it is uninitialized here before the next test initializes it
		/// again; the temporary folder is then deleted recursively.
		/// </summary>
		public void Dispose()
		{
			Telemetry.Uninitialize();
			m_host.Dispose();
			Directory.Delete(m_folder, true);
		}

		[Fact]
		public void EventsAreCachedUploadedAndThenDeleted()
		{
			m_level = TouchPointsReportingLevel.AllAnonymous;
			using (var manager = new TouchPointsManager(this, new TouchPointsManagerSettings(m_factory)))
			{
				manager.SendEventAsync("Opened");
				manager.SendEventAsync("Read", "ResourceId", "LLS:X");
				// SendEventAsync returns before uploading, so this polls until the handler has
				// both events, and their order is not relied on.
				var events = WaitFor(() => m_handler.Received("v2/events"), x => x.Count == 2);
				Assert.Equal(new[] { "Opened", "Read" }, events.Select(x => (string) P(x, "EventType")).OrderBy(x => x));
				Assert.All(events, x => Assert.Equal(new JArray("reg1", -99), new JArray(P(x, "RegistrationId"), P(x, "UserId"))));
				Assert.Equal("LLS:X", (string) events.Select(x => P(x, "Data")["ResourceId"]).Single(x => x != null));
				// Once uploaded, the events are deleted from the local TouchPoints table.
				WaitFor(() => Count("TouchPointsManager.db", "TouchPoints"), x => x == 0);
			}
		}

		[Fact]
		public void AFailedUploadKeepsTheEventsForTheNextTry()
		{
			// Points at a service URI named down, so the first upload does not reach the events
			// handler.
			PointAt(m_host.GetServiceUri("down"));
			using (var manager = new TouchPointsManager(this, new TouchPointsManagerSettings(m_factory)))
			{
				manager.SendEventAsync("Opened");
				// m_uploads rises each time the manager asks for request settings, so reaching 1
				// shows an upload was attempted; the sleep gives that attempt time to finish
				// before disposal.
				WaitFor(() => m_uploads, x => x == 1);
				Thread.Sleep(300);
			}
			// The event that failed to upload is still cached after the manager is disposed.
			Assert.Equal(1, Count("TouchPointsManager.db", "TouchPoints"));

			PointAt(new Uri(m_events, "v2/"));
			using (var manager = new TouchPointsManager(this, new TouchPointsManagerSettings(m_factory)))
			{
				// A new manager over the same files sends the cached event once asked to.
				manager.TrySendAllCachedEventsAsync();
				Assert.Equal("Opened", (string) P(WaitFor(() => m_handler.Received("v2/events"), x => x.Count == 1)[0], "EventType"));
				WaitFor(() => Count("TouchPointsManager.db", "TouchPoints"), x => x == 0);
			}
		}

		[Fact]
		public void CachedEventsAreRemovedWhileAnotherConnectorIsLent()
		{
			using (var cache = new LocalSqlCache(m_factory))
			{
				// Adds three empty events and keeps what AddEvent returns, for use in the removal.
				var events = Enumerable.Range(0, 3).Select(i => cache.AddEvent(new Models.EventWithRegistrationDto())).ToList();
				// A second connector lent at once is a new one, whose connection the transaction must open.
				var database = (IConnectorProvider) typeof(LocalSqlCache).GetField("m_database", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(cache);
				using (database.CreateConnector())
					cache.RemoveEvents(events);
				Assert.Empty(cache.GetAllEvents());
			}
		}

		[Fact]
		public void ADamagedCacheFileIsRecreated()
		{
			// The cache file is overwritten with 4096 characters of text, which is not a readable
			// database, yet the manager must still send the event.
			File.WriteAllText(Path.Combine(m_folder, "TouchPointsManager.db"), new string('x', 4096));
			using (var manager = new TouchPointsManager(this, new TouchPointsManagerSettings(m_factory)))
			{
				manager.SendEventAsync("Opened");
				WaitFor(() => m_handler.Received("v2/events"), x => x.Count == 1);
			}
		}

		[Fact]
		public void TelemetryOperationsOfASampledSessionAreRecordedAndUploaded()
		{
			// Ratio 1 captures every session, and InitializeTelemetry waits until the ratio has
			// been stored.
			m_handler.RatioTelemetrySessionsCaptured = 1;
			InitializeTelemetry("1");
			Telemetry.Instance.AddOperation(new { Kind = "Search", Hits = 3 });
			// The timed operation lasts at least 5 ms, so its elapsed value is at least 5, while
			// the plain operation has no elapsed value at all.
			using (Telemetry.Instance.StartTimedOperation(new { Kind = "Open" }))
				Thread.Sleep(5);
			Telemetry.Instance.EndCurrentSession();

			// Sorting by the sequence number n puts the added operation before the timed one.
			var operations = WaitFor(TelemetryOperations, x => x.Count == 2).OrderBy(x => (long) x["n"]).ToList();
			Assert.Equal("Search", (string) P(operations[0]["attrib"], "Kind"));
			Assert.Null(operations[0]["elapsed"]);
			Assert.True((long) operations[1]["elapsed"] >= 5);
			Assert.NotEqual(Guid.Empty, operations.Select(x => (Guid) P(x, "SessionId")).Distinct().Single());
			var telemetryEvent = m_handler.Received("v2/events").Single();
			// The telemetry upload arrives as one event of type Telemetry, with registration reg1
			// and a null user id.
			Assert.Equal(new JArray("Telemetry", "reg1", null), new JArray(P(telemetryEvent, "EventType"), P(telemetryEvent, "RegistrationId"), P(telemetryEvent, "UserId")));
			WaitFor(() => Count("Telemetry.db", "DataPoint"), x => x == 0);
		}

		[Fact]
		public void SessionsOutsideTheCapturedRatioRecordNothing()
		{
			m_handler.RatioTelemetrySessionsCaptured = 0;
			InitializeTelemetry("0");
			// While offline, anything recorded would stay in Telemetry.db, so an empty table shows
			// that nothing was recorded.
			m_online = false;
			Telemetry.Instance.AddOperation(new { Kind = "Search" });
			Telemetry.Instance.EndCurrentSession();
			Assert.Equal(0, Count("Telemetry.db", "DataPoint"));
		}

		[Fact]
		public void DataOlderThanTwoWeeksIsDroppedAndTheRestUploadsInBatchesOfAHundred()
		{
			m_online = false;
			// One offline initialize and uninitialize creates Telemetry.db and its tables, so the
			// raw inserts below have somewhere to go.
			Telemetry.Initialize(this, new TelemetryServiceSettings(m_factory));
			Telemetry.Uninitialize();
			string old = Guid.NewGuid().ToString("N"), recent = Guid.NewGuid().ToString("N");
			// Inserts one data point dated 15 days back and 150 recent ones generated by a
			// recursive CTE, all with empty attributes; Time is stored as DateTime ticks.
			Execute("Telemetry.db", @"insert into DataPoint (SessionId, SequenceNumber, Time, Attributes) values (@old, 1, @oldTime, '{}');
				with recursive c(i) as (select 1 union all select i + 1 from c where i < 150)
				insert into DataPoint (SessionId, SequenceNumber, Time, Attributes) select @recent, i, @time, '{}' from c;",
				"old", old, "oldTime", DateTime.UtcNow.AddDays(-15).Ticks, "recent", recent, "time", DateTime.UtcNow.Ticks);

			m_online = true;
			Telemetry.Initialize(this, new TelemetryServiceSettings(m_factory));
			WaitFor(() => Count("Telemetry.db", "DataPoint"), x => x == 0);
			// The 150 recent points upload in batches of 100 and 50, and the old point is dropped
			// rather than sent.
			Assert.Equal(new[] { 100, 50 }, m_handler.Received("v2/events").Select(x => P(x, "Data")["Operations"].Count()));
			Assert.All(TelemetryOperations(), x => Assert.Equal(Guid.Parse(recent), (Guid) P(x, "SessionId")));
		}

		[Fact]
		public void EventsAndDataPointsUseTheWireNames()
		{
			var point = JObject.Parse(JsonUtility.ToJson(new TelemetryDataPointDto { SequenceNumber = 4, Attributes = new JObject { ["k"] = 1 } }));
			// The properties must come out in this order and under these short wire names.
			Assert.Equal(new[] { "sessionId", "n", "time", "attrib" }, point.Properties().Select(x => x.Name));

			// DeviceId on the wire maps to DeviceName, and nested JSON in Data is read into
			// dictionaries and lists, with numbers as long.
			var dto = JsonUtility.FromJson<EventWithRegistrationDto>(@"{""DeviceId"":""phone"",""Data"":{""a"":{""b"":[1,""x""]}}}");
			Assert.Equal("phone", dto.DeviceName);
			Assert.Equal(new List<object> { 1L, "x" }, ((Dictionary<string, object>) dto.Data["a"])["b"]);
			// Writing the dto back reproduces the same nested data under the key data.
			Assert.Equal(@"{""a"":{""b"":[1,""x""]}}", JObject.Parse(JsonUtility.ToJson(dto))["data"].ToString(Newtonsoft.Json.Formatting.None));
		}

		[Fact]
		public void DataPointWithoutElapsedTimeIsReadBack()
		{
			string json = JsonUtility.ToJson(new TelemetryDataPointDto { SequenceNumber = 4, Attributes = new JObject() });
			// A point serialized without ElapsedMilliseconds reads back with that value null, not
			// zero.
			Assert.Null(JsonUtility.FromJson<TelemetryDataPointDto>(json).ElapsedMilliseconds);
		}

		[Fact]
		public void TheLogClientPostsEachKindOfEventAndAsksForTheConfiguration()
		{
			// The log client gets the handler's base URI without v2/ and plain request settings.
			var client = new TouchPointsLogV2Client(m_events, new WebServiceRequestSettings());
			var events = new EventWithRegistrationCollectionDto { Events = new[] { new EventWithRegistrationDto { EventType = "session", DeviceName = "phone", Data = new Dictionary<string, object> { ["page"] = 3 } } } };
			client.CreateEvents(events);
			client.CreateEventsWithRegistration(events);
			client.CreateBatchedEvents(events);
			client.CreateFullEvents(new FullEventCollectionDto { Events = new[] { new FullEventDto { EventType = "install", Application = "Reader" } } });
			// GetConfiguration returns a decimal, and 0.2 is what the handler answers for this
			// registration and event type.
			Assert.Equal(0.2m, client.GetConfiguration(new ApplicationPropertiesDto { RegistrationId = "reg1", EventType = "Telemetry" }));

			// Both CreateEvents and CreateEventsWithRegistration post to eventswithregistration,
			// so that path receives two posts.
			Assert.Equal(2, m_handler.Received("eventswithregistration").Count);
			var batched = m_handler.Received("batch").Single();
			Assert.Equal(new JArray("phone", 3), new JArray(P(batched, "DeviceId"), P(batched, "Data")["page"]));
			Assert.Equal("Reader", (string) P(m_handler.Received("fullevents").Single(), "Application"));
			Assert.Equal("reg1", (string) P(m_handler.Received("getconfiguration").Single(), "RegistrationId"));
		}

		string ITouchPointsManagerCallbacks.GetDeviceRegistrationId() => "reg1";
		string ITelemetryClientCallbacks.GetDeviceRegistrationId() => "reg1";
		bool ITouchPointsManagerCallbacks.IsOnline() => m_online;
		bool ITelemetryClientCallbacks.IsOnline() => m_online;
		TouchPointsReportingLevel ITouchPointsManagerCallbacks.GetReportingLevel() => m_level;
		TelemetryFeedbackLevel ITelemetryClientCallbacks.GetFeedbackLevel() => TelemetryFeedbackLevel.All;
		/// <summary>
		/// Each call increments m_uploads atomically and puts the new count into the header, since
		/// the manager can call this outside the test thread.
		/// </summary>
		WebServiceRequestSettings ITouchPointsManagerCallbacks.GetWebServiceRequestSettings() => new WebServiceRequestSettings { AuthorizationHeader = "upload " + Interlocked.Increment(ref m_uploads) };
		WebServiceRequestSettings ITelemetryClientCallbacks.GetWebServiceRequestSettings() => new WebServiceRequestSettings();

		private static void PointAt(Uri uri)
		{
			Properties.Settings.Default.TouchPointsUri = uri;
			Properties.Settings.Default.InternalTouchPointsUri = uri;
		}

		private void InitializeTelemetry(string ratio)
		{
			Telemetry.Initialize(this, new TelemetryServiceSettings(m_factory));
			// Polls the stored ratio, because the first read may run before the value is saved.
			WaitFor(() => Execute("Telemetry.db", "select Value from PropertyBag where Key = 'RatioSessionsCaptured';"), x => (string) x == ratio);
			// The manager takes the ratio just after saving it.
			Thread.Sleep(100);
		}

		private List<JToken> TelemetryOperations() => m_handler.Received("v2/events").SelectMany(x => P(x, "Data")["Operations"]).ToList();

		private int Count(string database, string table) => Convert.ToInt32(Execute(database, "select count(*) from " + table + ";"));

		/// <summary>
		/// Opens a new connection to the named file in the test folder on each call and returns the
		/// first column of the first row; parameters come as name, value pairs.
		/// </summary>
		private object Execute(string database, string sql, params object[] parameters)
		{
			using (var connection = SQLiteUtility.CreateDefaultConnection(Path.Combine(m_folder, database)))
			{
				connection.Open();
				using (var command = connection.CreateCommand())
				{
					command.CommandText = sql;
					for (int i = 0; i < parameters.Length; i += 2)
					{
						var parameter = command.CreateParameter();
						parameter.ParameterName = (string) parameters[i];
						parameter.Value = parameters[i + 1];
						command.Parameters.Add(parameter);
					}
					return command.ExecuteScalar();
				}
			}
		}

		/// <summary>
		/// Calls get every 20 ms until done accepts a value, then returns that value; after 15
		/// seconds the assertion fails with the last value in its message.
		/// </summary>
		private static T WaitFor<T>(Func<T> get, Func<T, bool> done)
		{
			for (var stop = DateTime.UtcNow.AddSeconds(15); ; Thread.Sleep(20))
			{
				T value = get();
				if (done(value))
					return value;
				Assert.True(DateTime.UtcNow < stop, "Timed out; last value: " + value);
			}
		}

		/// <summary>
		/// The lookup ignores case, so asking for EventType also finds eventType; the cast throws
		/// if item is not a JObject.
		/// </summary>
		private static JToken P(JToken item, string name) => ((JObject) item).GetValue(name, StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// A new folder name for each test instance keeps the database files of different tests
		/// apart.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "TouchPointsTests-" + Guid.NewGuid().ToString("N"));
		readonly ServiceHost m_host = new ServiceHost();
		readonly TouchPointsHandler m_handler = new TouchPointsHandler();
		readonly IConnectorProviderFactory m_factory;
		readonly Uri m_events;
		/// <summary>
		/// Read by both IsOnline callbacks; tests turn it off to keep data in the local files.
		/// </summary>
		bool m_online = true;
		TouchPointsReportingLevel m_level = TouchPointsReportingLevel.All;
		int m_uploads;
	}
}
