/*
 * Serializes and parses the resource-view-tracking, send-to-Kindle and media contract DTOs with
 * JsonUtility. The test checks that camel-cased property names, nested collections and date values
 * survive the round trip.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.MediaServices;
using Lorvinix.ResourceViewTracking.Contracts;
using Lorvinix.SendToKindle.Contracts;
using Sytato.Utility.Json;
using Xunit;

namespace Lorvinix.Clients.Tests
{
	/// <summary>
	/// The contract-only parts (007, 008, 053) through the JSON the clients send and read (JsonUtility,
	/// as JsonWebServiceContent and AutoWebServiceRequest use it).
	/// </summary>
	public class ContractsTests
	{
		[Fact]
		public void ContractsRoundTripAsTheClientsSendThem()
		{
			// A non-zero offset checks that the segment time comes back as the same instant after
			// parsing.
			var when = new DateTimeOffset(2026, 12, 13, 10, 0, 0, TimeSpan.FromHours(1));
			var sources = new TrackedSourcesDto { Sources = new ReadOnlyCollection<TrackedSourceDto>(new[] { new TrackedSourceDto { UserId = "7", DevApp = "app",
				Resources = new ReadOnlyCollection<TrackedResourceDto>(new[] { new TrackedResourceDto { Id = "LLS:1", Segments = new ReadOnlyCollection<TrackedSegmentDto>(new[] { new TrackedSegmentDto { Offset = 3, Length = 4, DateTimeOffset = when } }) } }) } }) };
			string json = JsonUtility.ToJson(sources);
			// Property names are written camel-cased, and this prefix match depends on userId
			// being written before devApp.
			Assert.StartsWith("{\"sources\":[{\"userId\":\"7\",\"devApp\":\"app\"", json);
			TrackedSegmentDto segment = JsonUtility.FromJson<TrackedSourcesDto>(json).Sources.Single().Resources.Single().Segments.Single();
			Assert.Equal(when, segment.DateTimeOffset);
			Assert.Equal(4, segment.Length);

			Assert.Equal("{\"resourceId\":\"LLS$1\"}", JsonUtility.ToJson(new ResourceIdDto { ResourceId = "LLS$1" }));
			JobDto job = JsonUtility.FromJson<JobDto>("{\"jobId\":\"j1\",\"state\":\"emailed\",\"modifiedDate\":\"2026-12-13T09:00:00Z\"}");
			Assert.Equal("emailed", job.State);
			// ModifiedDate is compared after ToUniversalTime, so the test holds whatever kind or
			// local zone the parser gives the value.
			Assert.Equal(new DateTime(2026, 12, 13, 9, 0, 0, DateTimeKind.Utc), job.ModifiedDate.ToUniversalTime());
			Assert.Equal("User does not have a linked Kindle Account.", JsonUtility.FromJson<ServiceErrorDto>("{\"error\":\"User does not have a linked Kindle Account.\",\"errorCode\":\"NoAccount\"}").Error);
			Assert.Equal("a@kindle.com", JsonUtility.FromJson<AccountCollectionDto>("{\"accounts\":[{\"email\":\"a@kindle.com\"}]}").Accounts.Single().Email);

			// GetAllKinds must return exactly these five kinds, in this order.
			Assert.Equal(new[] { "votd", "bbslides", "infographic", "stock", "beitzel" }, MediaKind.GetAllKinds());
			// The media context round trip checks that ResourceId keeps its ':' form through both
			// directions.
			Assert.Equal("LLS:1", JsonUtility.FromJson<SmartMediaContextDto>(JsonUtility.ToJson(new SmartMediaContextDto { ResourceId = "LLS:1", Reference = "Bible.Ge1.1" })).ResourceId);
		}
	}
}
