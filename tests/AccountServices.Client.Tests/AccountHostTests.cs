/*
 * Checks, through the client, that an updated membership keeps its group, that member permission
 * settings are stored per group and that ownership claims go from pending to rejected. xUnit
 * builds a new instance for each test, so every test gets its own host, its own client and one
 * newly created group, and Dispose releases the host afterwards.
 */
using System;
using System.Linq;
using AccountServices.Models.GroupOwnershipClaims;
using AccountServices.Models.Groups;
using AccountServices.Models.Memberships;
using ServiceStandIns;
using Xunit;

namespace AccountServices.Client.Tests
{
	// The 1.0 client's membership updates, member permissions and ownership claims through the host.
	public sealed class AccountHostTests : IDisposable
	{
		public AccountHostTests()
		{
			m_host = new ServiceHost(0);
			m_client = new AccountServicesClient(m_host.Register("accounts", new AccountServicesHandler()), new AccountServicesClientSettings { Storefront = "test" });
			// Every test works in this group. Setup fails if the create answer has no Created body
			// or no id.
			m_groupId = m_client.CreateGroup(new GroupDto { Name = "G" }).Created.GroupId.Value;
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void UpdatedMembershipStaysInItsGroup()
		{
			int id = m_client.CreateMembership(m_groupId, new MembershipDto { Kind = "member" }).Created.MembershipId.Value;
			Assert.Equal(m_groupId, m_client.UpdateMembership(m_groupId, id, new MembershipDto { Kind = "moderator" }).OK.GroupId);
			Assert.Equal("moderator", m_client.GetGroupMemberships(m_groupId).OK.Memberships.Single().Kind);
		}

		[Fact]
		public void MemberPermissionSettingsAreKeptPerGroup()
		{
			m_client.UpdateGroupMemberPermissionSettings(m_groupId, new GroupMemberPermissionSettingsDto { Follower = new GroupMemberPermissionsDto { ReadNewsFeed = true } });
			Assert.True(m_client.GetGroupMemberPermissionSettings(m_groupId).OK.Follower.ReadNewsFeed);
			// No group has the id one past this group's, so no settings are stored for it. The
			// test expects an OK answer with no follower settings, not a not-found answer.
			Assert.Null(m_client.GetGroupMemberPermissionSettings(m_groupId + 1).OK.Follower);
		}

		[Fact]
		public void OwnershipClaimsArePendingUntilRejected()
		{
			int claimId = m_client.CreateClaimGroupRequest(m_groupId, new GroupOwnershipClaimDto { Message = "I lead it" }).Created.ClaimId.Value;
			Assert.Equal(claimId, m_client.GetClaimGroupRequests(groupId: m_groupId, status: new[] { GroupOwnershipClaimStatus.Pending }).OK.Claims.Single().ClaimId);
			Assert.True(m_client.RejectClaimGroupRequest(claimId).NoContent);
			Assert.Equal("rejected", m_client.GetClaimGroupRequests(groupId: m_groupId).OK.Claims.Single().Status);
			// No claim has the next id, so accepting it is expected to give no NoContent answer.
			Assert.False(m_client.AcceptClaimGroupRequest(claimId + 1).NoContent);
		}

		readonly ServiceHost m_host;
		readonly AccountServicesClient m_client;
		readonly int m_groupId;
	}
}
