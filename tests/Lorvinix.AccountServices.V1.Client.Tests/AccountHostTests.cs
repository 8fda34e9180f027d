/*
 * Exercises AccountServicesClient end to end against a ServiceHost that routes the "accounts" path
 * to an AccountServicesHandler. xUnit builds a new instance for each test, so every test starts
 * with a fresh handler and client. Each test creates groups, memberships, claims or phone numbers
 * through the client and then reads them back through other client calls. The assertions therefore
 * check how the handler links those records rather than any single response. The host is disposed
 * after each test through IDisposable.
 */
using System;
using System.Linq;
using Lorvinix.AccountServices.V1.Client.Dtos.GroupOwnershipClaims;
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Dtos.UserPhoneNumbers;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.AccountServices.V1.Client.Tests
{
	// The 2.0 client's searches, membership updates, permissions, claims, group kinds and phone numbers through the host.
	public sealed class AccountHostTests : IDisposable
	{
		public AccountHostTests()
		{
			m_host = new ServiceHost(0);
			// Register returns the URI the client is built on; the Storefront setting is passed
			// with every client, but no test here asserts on it.
			m_client = new AccountServicesClient(m_host.Register("accounts", new AccountServicesHandler()), new AccountServicesClientSettings { Storefront = "test" });
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void GroupSearchIsFilteredByItsText()
		{
			int id = m_client.CreateGroup(new GroupDto { Name = "Bible Study" }).Created.GroupId.Value;
			m_client.CreateGroup(new GroupDto { Name = "Choir" });
			// The query "bible" matches "Bible Study" despite the different case, and Single also
			// proves that "Choir" is left out.
			Assert.Equal(id, m_client.GetGroups(query: "bible").OK.Groups.Single().GroupId);
		}

		[Fact]
		public void UpdatedMembershipStaysInItsGroup()
		{
			int groupId = m_client.CreateGroup(new GroupDto { Name = "G" }).Created.GroupId.Value;
			int id = m_client.CreateMembership(groupId, new MembershipDto { Kind = MembershipKind.Member }).Created.MembershipId.Value;
			// UpdateMembership returns the membership with its GroupId. The read that follows
			// shows the kind changed in place rather than a second membership being added, since
			// Single would fail on two.
			Assert.Equal(groupId, m_client.UpdateMembership(groupId, id, new MembershipDto { Kind = MembershipKind.Moderator }).OK.GroupId);
			Assert.Equal(MembershipKind.Moderator, m_client.GetGroupMemberships(groupId).OK.Memberships.Single().Kind);
		}

		[Fact]
		public void PermissionSettingsGiveEachRelationshipItsActions()
		{
			int groupId = m_client.CreateGroup(new GroupDto { Name = "G" }).Created.GroupId.Value;
			// Only the Member relationship's settings are sent, and the read back confirms
			// CreateCommunityNote was stored for it.
			m_client.UpdateGroupMemberPermissionSettings(groupId, new GroupMemberPermissionSettingsDto { Member = new GroupMemberPermissionsDto { CreateCommunityNote = true } });
			Assert.True(m_client.GetGroupMemberPermissionSettings(groupId).OK.Member.CreateCommunityNote);

			// Passing MembershipKind.Member asks what a member of this group may do: a member gets
			// the configured note permission and Read, but not Join.
			var member = m_client.GetAvailableActions(groupId, new[] { MembershipKind.Member }).OK;
			Assert.True(member.CreateCommunityNote == true && member.Read == true && !member.Join);
			// With no kinds given, the caller's relationship is "none". Join and Claim are
			// offered, and CreateCommunityNote is null rather than false, so that nullable flag
			// stays unset for outsiders.
			var outsider = m_client.GetAvailableActions(groupId).OK;
			Assert.True(outsider.Relationship == "none" && outsider.Join && outsider.Claim && outsider.CreateCommunityNote == null);
		}

		[Fact]
		public void AcceptedOwnershipClaimEndsFurtherClaims()
		{
			int groupId = m_client.CreateGroup(new GroupDto { Name = "G" }).Created.GroupId.Value;
			// A new claim starts Pending, which is why filtering on that status finds exactly this
			// claim.
			int claimId = m_client.CreateClaimGroupRequest(groupId, new GroupOwnershipClaimDto { Message = "I lead it" }).Created.ClaimId.Value;
			Assert.Equal(claimId, m_client.GetClaimGroupRequests(groupId: groupId, status: new[] { GroupOwnershipClaimStatus.Pending }).OK.Claims.Single().ClaimId);
			// After acceptance the claim no longer matches the Pending filter, and the outsider's
			// Claim action turns off, so accepting one claim closes the group to new ones.
			Assert.True(m_client.AcceptClaimGroupRequest(claimId).NoContent);
			Assert.Empty(m_client.GetClaimGroupRequests(groupId: groupId, status: new[] { GroupOwnershipClaimStatus.Pending }).OK.Claims);
			Assert.False(m_client.GetAvailableActions(groupId).OK.Claim);
		}

		[Fact]
		public void GroupKindsAreTheKindsOfTheGroups()
		{
			m_client.CreateGroup(new GroupDto { Name = "A", Kind = GroupKind.Church });
			m_client.CreateGroup(new GroupDto { Name = "B", Kind = GroupKind.Church });
			m_client.CreateGroup(new GroupDto { Name = "C", Kind = GroupKind.SmallGroup });
			// Two Church groups and one SmallGroup yield two entries in this order, so each kind
			// appears once rather than once per group.
			Assert.Equal(new[] { GroupKind.Church, GroupKind.SmallGroup }, m_client.GetGroupKinds().OK.GroupKinds.Select(x => x.Kind));
		}

		[Fact]
		public void PhoneNumbersAreKeptUpdatedAndFound()
		{
			// User 3 owns the number, and the same user id must be passed on update, read and
			// delete.
			int id = m_client.CreateUserPhoneNumber(3, new UserPhoneNumberDto { PhoneNumber = "360-555-0100", Description = "home" }).Created.Id.Value;
			// The update sends only Description, yet the result keeps the stored PhoneNumber, so
			// fields left unset are not cleared.
			var updated = m_client.UpdateUserPhoneNumber(3, id, new UserPhoneNumberDto { Description = "work" }).OK;
			Assert.True(updated.PhoneNumber == "360-555-0100" && updated.Description == "work" && updated.UserId == 3);
			Assert.Equal(id, m_client.GetUserPhoneNumbers(3).OK.UserPhoneNumbers.Single().Id);
			// Admin search matches a fragment of the number and reports the owner as AccountId; a
			// fragment that matches nothing gives an empty list rather than an error.
			Assert.Equal(3, m_client.SearchAllPhoneNumbersAsAdmin("555", null, null).OK.PhoneNumbers.Single().AccountId);
			Assert.Empty(m_client.SearchAllPhoneNumbersAsAdmin("777", null, null).OK.PhoneNumbers);
			Assert.True(m_client.DeleteUserPhoneNumber(3, id).NoContent);
		}

		readonly ServiceHost m_host;
		readonly AccountServicesClient m_client;
	}
}
