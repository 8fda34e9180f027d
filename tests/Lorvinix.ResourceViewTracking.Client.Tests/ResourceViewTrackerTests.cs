using System;
using System.Linq;
using System.Threading;
using Lorvinix.ResourceViewTracking.Client.InMemory;
using Lorvinix.ResourceViewTracking.Client.WebService;
using Newtonsoft.Json.Linq;
using ServiceStandIns;
using Sytato.Utility.Json.Web;
using Xunit;

namespace Lorvinix.ResourceViewTracking.Client.Tests
{
	public sealed class ResourceViewTrackerTests
	{
		// Views close in time and offset merge; on stopping, the tracker saves them and submits them to the service stand-in.
		[Fact]
		public void MergesViewedSegmentsAndSubmitsThem()
		{
			using (var host = new ServiceHost())
			{
				var handler = new ResourceViewTrackingHandler();
				var service = new WebServiceResourceViewTrackerClientService(new ResourceViewTrackingWebServiceClient(host.Register("resourceviewtracking", handler), new JsonWebServiceClientSettings()));
				var tracker = new ResourceViewTracker(new InMemoryResourceViewTrackerClientRepository(), service);
				var stopped = new ManualResetEventSlim();
				tracker.IsRunningChanged += (s, e) => { if (!tracker.IsRunning) stopped.Set(); };
				tracker.Start();

				var start = DateTimeOffset.UtcNow;
				var book = tracker.GetTrackerForSource(new TrackedSourceInfo("5", "dev1", "UA/1")).GetTrackerForResource(new TrackedResourceInfo("LLS:X", "2020-01-01T00:00:00Z"));
				book.MarkSegmentAsRead(new TrackedSegmentInfo(0, 20, start));
				book.MarkSegmentAsRead(new TrackedSegmentInfo(25, 10, start.AddSeconds(1)));
				book.MarkSegmentAsRead(new TrackedSegmentInfo(500, 10, start.AddSeconds(2)));
				book.MarkSegmentAsRead(new TrackedSegmentInfo(40, 5, start.AddMinutes(2)));
				// Recent views stay in memory for merging until the tracker stops; the wait lets its thread go idle first
				// (a stop that comes while the thread is busy is only seen on its next wake-up).
				Thread.Sleep(500);
				Assert.Empty(handler.Submitted);
				tracker.Stop();
				Assert.True(stopped.Wait(TimeSpan.FromSeconds(20)));

				var source = (JObject) handler.Submitted.Single()["sources"].Single();
				Assert.Equal(("5", "dev1", "UA/1"), ((string) source["userId"], (string) source["devApp"], (string) source["userAgent"]));
				var segments = source["resources"].Single()["segments"].Select(x => ((int) x["offset"], (int) x["length"])).OrderBy(x => x.Item1);
				Assert.Equal(new[] { (0, 35), (40, 5), (500, 10) }, segments);
			}
		}
	}
}
