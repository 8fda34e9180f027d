/*
 * Walks one linked-account lifecycle through a SendToKindleHandler on a ServiceHost. The user
 * client acts for user "5", and the admin client addresses the same user by the number 5. Calls
 * before linking are refused, then linking, availability and job creation follow, with the admin
 * client moving the job between states. The test ends by unlinking and relinking through the admin
 * client.
 */
using System;
using System.Linq;
using ServiceStandIns;
using Sytato.Utility.Json.Web;
using Xunit;

namespace Lorvinix.SendToKindle.Client.Tests
{
	public sealed class SendToKindleClientTests
	{
		[Fact]
		public void SendsABookToTheLinkedKindle()
		{
			using (var host = new ServiceHost())
			{
				var handler = new SendToKindleHandler();
				// Only this resource is available: the client asks for "LLS:X" and gets NoContent,
				// while "LLS:Y" is not found.
				handler.AvailableResources.Add("LLS$X");
				Uri uri = host.Register("sendtokindle", handler);
				var client = new SendToKindleClient(uri, new JsonWebServiceClientSettings(), "5");
				var admin = new SendToKindleAdminClient(uri, new JsonWebServiceClientSettings());

				// Without a linked account the service refuses, with the message 018 checks for.
				Assert.Equal("User does not have a linked Kindle Account.", client.CreateJob("LLS:X").BadRequest.Error);
				Assert.Equal("User does not have a linked Kindle Account.", client.GetLatestJob("LLS:X").BadRequest.Error);
				// The first address is refused with BadRequest and the second is accepted.
				Assert.NotNull(client.LinkAccount("reader@example.com").BadRequest);
				Assert.True(client.LinkAccount("reader@kindle.com").NoContent);
				Assert.Equal("reader@kindle.com", client.GetAccount().Ok.Email);
				Assert.True(client.CheckKindleAvailability("LLS:X").NoContent);
				Assert.NotNull(client.CheckKindleAvailability("LLS:Y").NotFound);
				// With an account linked but no job yet, the latest job answers NoContent.
				Assert.True(client.GetLatestJob("LLS:X").NoContent);

				// Create the job, then poll it while the service works on it.
				var job = client.CreateJob("LLS:X").Ok;
				Assert.Equal("processing", job.State);
				Assert.True(client.CreateJob("LLS:Y").NotFound);
				// The admin client finds the job by its state; after each admin change the user
				// client sees the new state, and a failed job reads "failed".
				Assert.Equal(job.JobId, admin.GetJobByState("processing").Ok.JobId);
				Assert.True(admin.ChangeJobState(job.JobId, "emailed").NoContent);
				Assert.Equal("emailed", client.GetJob(job.JobId).Ok.State);
				Assert.True(admin.SetJobAsFailed(job.JobId, "bounced").NoContent);
				Assert.Equal("failed", client.GetLatestJob("LLS:X").Ok.State);
				Assert.True(client.GetJob("nothing").NotFound);

				// A second unlink answers NotFound, yet the unlinked account still appears among
				// past accounts.
				Assert.True(client.UnlinkAccount().NoContent);
				Assert.NotNull(client.UnlinkAccount().NotFound);
				Assert.True(client.GetAccount().NotFound);
				Assert.Equal("reader@kindle.com", admin.GetPastAccounts(5).Ok.Accounts.Single().Email);
				Assert.True(admin.LinkAccount(5, "other@kindle.com").NoContent);
				Assert.Equal("other@kindle.com", admin.GetAccount(5).Ok.Email);
			}
		}
	}
}
