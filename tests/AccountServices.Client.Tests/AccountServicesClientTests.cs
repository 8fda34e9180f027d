/*
 * Drives the client through groups, memberships, invites, join requests, users and sign-in,
 * metadata, addresses, roles, events, pins, referrals, merges and reserved tokens. Each answer is
 * read through the property for the expected status, such as OK, Created or NoContent, which is
 * null or false when the answer has another status. xUnit makes a new instance for each test, so
 * every test registers a new handler on its own host, and Dispose releases that host. Counts and
 * ids a test expects rely on this fresh start.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using AccountServices.Client;
using AccountServices.Models.Accounts;
using AccountServices.Models.Events;
using AccountServices.Models.Groups;
using AccountServices.Models.Invites;
using AccountServices.Models.Memberships;
using AccountServices.Models.Metadata;
using AccountServices.Models.Pins;
using AccountServices.Models.Referrals;
using AccountServices.Models.Requests;
using AccountServices.Models.ReservedTokens;
using AccountServices.Models.UserAddresses;
using AccountServices.Models.UserPhoneNumbers;
using AccountServices.Models.Users;
using ServiceStandIns;
using Xunit;

namespace AccountServices.Client.Tests
{
	// Each test runs the 1.0 client against the account services stand-in of stubs/ServiceHost.
	public sealed class AccountServicesClientTests : IDisposable
	{
		public AccountServicesClientTests()
		{
			m_host = new ServiceHost();
			m_client = new AccountServicesClient(m_host.Register("accounts", new AccountServicesHandler()), new AccountServicesClientSettings { Storefront = "test" });
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void GroupsAreCreatedReadSearchedUpdatedDeletedAndUndeleted()
		{
			int id = m_client.CreateGroup(new GroupDto { Name = "Bible Study", SearchName = "bible-study" }).Created.GroupId.Value;
			Assert.Equal("Bible Study", m_client.GetGroup(id).OK.Name);
			Assert.Equal(id, m_client.GetGroupBySearchName("bible-study").OK.GroupId);
			// The lower-case query "study" is expected to find the group named "Bible Study".
			// Paging from 0 with room for 10 returns it as the only match.
			Assert.Equal(id, m_client.GetGroups(query: "study", start: 0, count: 10).OK.Groups.Single().GroupId);
			Assert.Equal("Prayer", m_client.UpdateGroup(id, new GroupDto { Name = "Prayer" }).OK.Name);
			Assert.True(m_client.DeleteGroup(id).NoContent);

			// A deleted group reads as not found: the OK body is null, and the NotFound body's
			// message holds "not found".
			var missing = m_client.GetGroup(id);
			Assert.Null(missing.OK);
			Assert.Contains("not found", missing.NotFound.Message);
			// Undeleting brings back the group as it was last updated, so the name set before the
			// delete survives.
			Assert.Equal("Prayer", m_client.UndeleteGroupAsAdmin(id).OK.Name);
		}

		[Fact]
		public void MembershipsInvitesAndJoinRequestsMakeMembers()
		{
			int groupId = m_client.CreateGroup(new GroupDto { Name = "G" }).Created.GroupId.Value;
			Assert.Equal(groupId, m_client.CreateMembership(groupId, new MembershipDto { Kind = "member" }).Created.GroupId);

			// Sending invites is expected to answer Accepted, not Created. The invite for user 7
			// is then read back to get its id.
			Assert.True(m_client.CreateInvites(groupId, new InviteCollectionDto { Invites = new ReadOnlyCollection<InviteDto>(new[] { new InviteDto { UserId = 7 } }) }).Accepted);
			var invite = m_client.GetInvitesForGroup(groupId).OK.Invites.Single();
			Assert.Equal(7, m_client.AcceptInvite(groupId, invite.InviteId.Value).Created.User.Id);

			int requestId = m_client.CreateRequest(groupId, new RequestDto { UserId = 9 }).Created.RequestId.Value;
			Assert.Equal(requestId, m_client.GetRequestsForGroup(groupId).OK.Requests.Single().RequestId);
			Assert.Equal(9, m_client.ApproveRequest(groupId, requestId).Created.User.Id);
			// Approval uses up the request, so approving it a second time is not found.
			Assert.NotNull(m_client.ApproveRequest(groupId, requestId).NotFound);
			// The test expects the user ids in this order: 1 for the first membership, which named
			// no user, then 7 from the accepted invite and 9 from the approved request.
			Assert.Equal(new[] { 1, 7, 9 }, m_client.GetGroupMemberships(groupId).OK.Memberships.Select(x => x.User.Id.Value));
		}

		[Fact]
		public void UsersSignInTakeTokensAndResetPasswordsAndEmail()
		{
			var user = m_client.CreateUser(new UserDto { Name = "Ann", Email = "ann@example.org" }, "newsletter", "https://example.org/", "Test/1.0").Created;
			int id = user.Id.Value;
			Assert.Equal("Ann", m_client.GetUser(id).OK.Name.Value);
			Assert.Equal("Anne", m_client.UpdateUser(id, new UserDto { Name = "Anne", Email = "ann@example.org" }).OK.Name.Value);

			// Signing in is expected to return the created user with its password left out of the
			// answer.
			var signedIn = m_client.SignIn(new UserDto { Email = "ann@example.org", Password = "secret" }).OK;
			Assert.Equal(id, signedIn.Id);
			Assert.Null(signedIn.Password);
			Assert.False(string.IsNullOrEmpty(m_client.CreateIdentityToken().Created.IdentityToken));
			Assert.True(m_client.SignOut().NoContent);

			// Each step of the forgotten-password and reset flow, and each password and email
			// change, is expected to answer with no content.
			Assert.True(m_client.ForgotPassword("ann@example.org").NoContent);
			Assert.True(m_client.CanResetPassword("reset-token").OK.CanResetPassword);
			Assert.True(m_client.ResetPassword("reset-token", new UserPasswordResetDto()).NoContent);
			Assert.True(m_client.ChangePassword(id, new UserPasswordResetDto()).NoContent);
			Assert.True(m_client.ChangeEmail(id, new UserEmailResetDto()).NoContent);
		}

		[Fact]
		public void ValidationRejectsASearchNameInUse()
		{
			m_client.CreateGroup(new GroupDto { Name = "G", SearchName = "taken" });
			Assert.False(m_client.ValidateGroupSearchName(new SearchNameValidationDto { SearchName = "taken" }).OK.IsValid);
			Assert.True(m_client.ValidateGroupSearchName(new SearchNameValidationDto { SearchName = "free" }).OK.IsValid);
		}

		[Fact]
		public void AccountMetadataAndAvatars()
		{
			// Account 5 is never created here; metadata is stored and read by the account id
			// alone.
			int itemId = m_client.CreateAccountMetadata(5, new MetadataItemDto { Kind = "phone", Phone = new PhoneDto { Number = "555" } }).Created.MetadataItemId.Value;
			Assert.Equal("555", m_client.GetAccountMetadataItemById(5, itemId).OK.Phone.Number);
			Assert.True(m_client.UpdateAvatar(5, new byte[] { 1, 2, 3 }, "image/png").NoContent);
			Assert.True(m_client.DeleteAccountMetadata(5, itemId).NoContent);
			Assert.NotNull(m_client.GetAccountMetadataItemById(5, itemId).NotFound);
		}

		[Fact]
		public void AddressesPhoneNumbersAndRoles()
		{
			int addressId = m_client.CreateUserAddress(3, new UserAddressDto { City = "Bellingham" }).Created.Id.Value;
			Assert.Equal("Bellingham", m_client.GetUserAddress(3, addressId).OK.City);
			Assert.Equal(addressId, m_client.GetUserAddresses(3).OK.UserAddresses.Single().Id);
			m_client.CreateUserPhoneNumber(3, new UserPhoneNumberDto { PhoneNumber = "555" });
			// The window from midnight today to midnight tomorrow is expected to count only the
			// one number created above.
			Assert.Equal(1, m_client.GetCountUserPhoneNumbersModifiedBetweenAsAdmin(DateTime.Today, DateTime.Today.AddDays(1)).OK);

			// The role id 4 passed in comes back in the created role. After deletion, the same
			// lookup is not found.
			Assert.Equal(4, m_client.CreateRoleForUserAsAdmin(3, 4, 1).Created.RoleId);
			Assert.Equal(4, m_client.GetUserRoleForUserAsAdmin(3, 4).OK.RoleId);
			Assert.True(m_client.DeleteRoleForUserAsAdmin(3, 4, 1).NoContent);
			Assert.NotNull(m_client.GetUserRoleForUserAsAdmin(3, 4).NotFound);
		}

		[Fact]
		public void EventsAffiliationsAndPins()
		{
			int eventId = m_client.CreateEvent(new EventDto { Name = "Retreat" }).Created.EventId.Value;
			Assert.Equal("Retreat", m_client.GetEvent(eventId).OK.Name);
			Assert.Equal(8, m_client.CreateGroupAffiliation(2, 8).Created.DestinationGroupId);
			Assert.True(m_client.DeleteGroupAffiliation(2, 8).NoContent);
			// Deleting an affiliation that is already gone answers not found.
			Assert.NotNull(m_client.DeleteGroupAffiliation(2, 8).NotFound);

			// a pin is deleted by a DELETE whose JSON body names it
			var pin = new PinDto { AccountId = 3, Kind = "group", ItemId = 5 };
			Assert.True(m_client.CreateOrUpdatePin(pin).NoContent);
			Assert.True(m_client.DeletePin(pin).NoContent);
			// The first delete removed the pin, so a second delete is not found.
			Assert.NotNull(m_client.DeletePin(pin).NotFound);
		}

		[Fact]
		public void AdminReferralsMergesAndReservedTokens()
		{
			string referralId = m_client.CreateReferralAsAdmin(new ReferralDto { Code = "FRIEND" }).Created.Id;
			Assert.Equal("FRIEND", m_client.GetReferralAsAdmin(referralId).OK.Code);
			Assert.False(m_client.IsReferralCodeAvailableAsAdmin("FRIEND").OK.IsAvailable);
			Assert.True(m_client.MergeUsersAsAdmin(new UserMergeDto { FromUserId = "2", ToUserId = "3" }).NoContent);
			// Snapshot ids come back as strings and are parsed to long for the unmerge call. The
			// merge from user 2 into user 3 leaves exactly one matching snapshot under user 3.
			string snapshotId = m_client.GetMergeSnapshotsAsAdmin(3).OK.MergeSnapshots.Single(x => x.FromUserId == "2").MergeSnapshotId;
			Assert.True(m_client.UnmergeUsersAsAdmin(long.Parse(snapshotId), 1).NoContent);
			// Unmerging removes the snapshot, so user 3 has none left.
			Assert.Empty(m_client.GetMergeSnapshotsAsAdmin(3).OK.MergeSnapshots);

			// Reserved tokens are reached through their own admin object on the client and can be
			// looked up by the token text.
			var tokens = m_client.AdminReservedTokens;
			int tokenId = tokens.Create(new ReservedTokenDto { Token = "lorem" }).Created.Id.Value;
			Assert.Equal(tokenId, tokens.GetByToken("lorem").OK.Id);
			Assert.Equal(tokenId, tokens.List().OK.ReservedTokens.Single().Id);
			Assert.True(tokens.Delete(tokenId).NoContent);
			// Once deleted, the token is no longer found by its text.
			var missing = tokens.GetByToken("lorem");
			Assert.Null(missing.OK);
			Assert.NotNull(missing.NotFound);
		}

		readonly ServiceHost m_host;
		readonly AccountServicesClient m_client;
	}
}
