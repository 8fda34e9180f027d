/*
 * Raises user events through UserEventServiceClient against a UserEventsHandler and polls them
 * back. It does this first directly with ETags, then through UserEventManager, which reports which
 * events changed between updates. Clients built without a user id get Unauthorized, and the
 * manager then reports a failed update.
 */
using System;
using System.Collections.ObjectModel;
using Lorvinix.UserEvents.Client;
using Lorvinix.UserEvents.Contracts.Json;
using Lorvinix.UserEvents.Manager;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.Clients.Tests
{
	public class UserEventsTests
	{
		[Fact]
		public void RaiseThenPollWithETag()
		{
			using (var host = new ServiceHost())
			{
				Uri uri = host.Register("userevents", new UserEventsHandler());
				var client = new UserEventServiceClient(uri, new UserEventServiceClientSettings(), "user1");
				var raise = new UserEventsToRaiseDto { UserIds = new ReadOnlyCollection<string>(new[] { "user1" }), EventNames = new ReadOnlyCollection<string>(new[] { "notes" }) };
				Assert.True(client.RaiseEvents(raise).NoContent);

				var first = client.GetEvents();
				// Each raise gives the event a new revision Guid.
				Guid revision = first.OK.Events["notes"].Revision;
				Assert.NotNull(first.ETag);
				// Sending the ETag of the last read gives NotModified while nothing has been
				// raised since.
				Assert.True(client.GetEvents(first.ETag).NotModified);

				client.RaiseEvents(raise);
				// After another raise the old ETag no longer matches, so a full result comes back
				// with a new revision.
				var second = client.GetEvents(first.ETag);
				Assert.NotEqual(revision, second.OK.Events["notes"].Revision);
				Assert.True(new UserEventServiceClient(uri, new UserEventServiceClientSettings()).GetEvents().Unauthorized);
			}
		}

		[Fact]
		public void ManagerReportsChangedEvents()
		{
			using (var host = new ServiceHost())
			{
				Uri uri = host.Register("userevents", new UserEventsHandler());
				var client = new UserEventServiceClient(uri, new UserEventServiceClientSettings(), "user1");
				var manager = new UserEventManager(client);
				ReadOnlyCollection<string> changed = null;
				// The handler keeps the latest ChangedEvents so each Update's report can be
				// checked.
				manager.Updated += (sender, e) => changed = e.Value.ChangedEvents;

				client.RaiseEvents(new UserEventsToRaiseDto { UserIds = new ReadOnlyCollection<string>(new[] { "user1" }), EventNames = new ReadOnlyCollection<string>(new[] { "CustomDictionaries" }) });
				manager.Update();
				Assert.Equal(new[] { "CustomDictionaries" }, changed);
				Assert.True(manager.LastUpdateSucceeded);
				Assert.NotNull(manager.GetEventRevision("CustomDictionaries"));

				manager.Update();
				// A second Update with nothing raised reports an empty list, so ChangedEvents
				// lists only changes since the previous update.
				Assert.Empty(changed);

				var signedOut = new UserEventManager(new UserEventServiceClient(uri, new UserEventServiceClientSettings()));
				signedOut.Update();
				Assert.False(signedOut.LastUpdateSucceeded);
				// A failed update leaves no revision known for the event.
				Assert.Null(signedOut.GetEventRevision("CustomDictionaries"));
			}
		}
	}
}
