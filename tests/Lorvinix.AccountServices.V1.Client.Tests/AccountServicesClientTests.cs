/*
 * Exercises the account services client end to end, with each test chaining calls so that ids
 * returned in Created responses feed later reads, updates and deletes. Every test instance has its
 * own ServiceHost with an AccountServicesHandler registered under "accounts", so groups, users and
 * tokens made in one test are not seen by another. Each check looks at which response member is
 * filled (OK, Created, Accepted, NoContent or NotFound), and sync and async client methods are
 * mixed freely. The last test covers the rules for where the client gets its request settings.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lorvinix.AccountServices.V1.Client.Dtos.Events;
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Dtos.Invites;
using Lorvinix.AccountServices.V1.Client.Dtos.Memberships;
using Lorvinix.AccountServices.V1.Client.Dtos.Metadata;
using Lorvinix.AccountServices.V1.Client.Dtos.Pins;
using Lorvinix.AccountServices.V1.Client.Dtos.Referrals;
using Lorvinix.AccountServices.V1.Client.Dtos.Requests;
using Lorvinix.AccountServices.V1.Client.Dtos.ReservedTokens;
using Lorvinix.AccountServices.V1.Client.Dtos.UserAddresses;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;
using ServiceStandIns;
using Sytato.Utility.Net;
using Xunit;

namespace Lorvinix.AccountServices.V1.Client.Tests
{
	// Each test runs the 2.0 client, signing its requests, against the account services stand-in of stubs/ServiceHost.
	public sealed class AccountServicesClientTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so the host, handler and client are fresh
		/// every time, and Dispose tears the host down afterwards.
		/// </summary>
		public AccountServicesClientTests()
		{
			m_host = new ServiceHost();
			// Register gives back the base URI where the handler answers, and the client is
			// pointed at that URI.
			m_baseUri = m_host.Register("accounts", new AccountServicesHandler());
			// The storefront, signature kind, consumer token and secret are what the client signs
			// with; the case where RequestSettings is given is covered in the last test.
			m_client = new AccountServicesClient(m_baseUri, new AccountServicesClientSettings { Storefront = "test", SignatureKind = "hmacsha1", ConsumerToken = "ct", ConsumerSecret = "cs" });
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public async Task GroupsAreCreatedReadSearchedUpdatedDeletedAndUndeleted()
		{
			// The id comes back nullable in Created, and .Value expects the handler to have
			// assigned one; every later call in this test uses it.
			int id = (await m_client.CreateGroupAsync(new GroupDto { Name = "Bible Study", SearchName = "bible-study" })).Created.GroupId.Value;
			Assert.Equal("Bible Study", (await m_client.GetGroupAsync(id)).OK.Name);
			// A lookup by the search name given at creation must resolve to the same id.
			Assert.Equal(id, m_client.GetGroupBySearchName("bible-study").OK.GroupId);
			Assert.Equal("Prayer", m_client.UpdateGroup(id, new GroupDto { Name = "Prayer" }).OK.Name);
			// Only a non-null OK is required here; the tab contents are checked by reading them
			// back.
			Assert.True(m_client.UpdateGroupTabs(id, new GroupTabCollectionDto { GroupTabs = new ReadOnlyCollection<GroupTabDto>(new[] { new GroupTabDto { Id = "about" } }) }).OK != null);
			Assert.Equal("about", m_client.GetGroupTabs(id).OK.GroupTabs.Single().Id);
			// After the delete a plain get reports NotFound, yet the admin undelete still brings
			// back the group under its last name, Prayer.
			Assert.True(m_client.DeleteGroup(id).NoContent);
			Assert.NotNull(m_client.GetGroup(id).NotFound);
			Assert.Equal("Prayer", m_client.UndeleteGroupAsAdmin(id).OK.Name);
		}

		[Fact]
		public void MembershipsInvitesAndJoinRequestsMakeMembers()
		{
			int groupId = m_client.CreateGroup(new GroupDto { Name = "G" }).Created.GroupId.Value;
			Assert.Equal(groupId, m_client.CreateMembership(groupId, new MembershipDto { Kind = "member" }).Created.GroupId);
			// Invites are answered with Accepted, not Created, so the token to accept has to come
			// from listing the group's invites afterwards.
			Assert.True(m_client.CreateInvites(groupId, new InviteCollectionDto { Invites = new ReadOnlyCollection<InviteDto>(new[] { new InviteDto { UserId = 7 } }) }).Accepted);
			var invite = m_client.GetInvitesForGroup(groupId).OK.Invites.Single();
			Assert.Equal(7, m_client.AcceptInvite(groupId, invite.InviteToken.Value).Created.User.Id);
			// A join request for user 9 yields a request id, and approving that request makes user
			// 9 a member.
			int requestId = m_client.CreateRequest(groupId, new RequestDto { UserId = 9 }).Created.RequestId.Value;
			Assert.Equal(9, m_client.ApproveRequest(groupId, requestId).Created.User.Id);
			// The membership created without a UserId must appear as user 1, followed by the
			// invited user 7 and the approved user 9, in that order.
			Assert.Equal(new[] { 1, 7, 9 }, m_client.GetGroupMemberships(groupId).OK.Memberships.Select(x => x.User.Id.Value));
		}

		[Fact]
		public async Task UsersSignInTakeTokensAndResetPasswords()
		{
			// Besides the user, CreateUser takes creation properties, here a referral source.
			int id = m_client.CreateUser(new UserDto { Name = "Ann", Email = "ann@example.org" }, new UserCreationProperties { ReferralSource = "newsletter" }).Created.Id.Value;
			Assert.Equal("Anne", (await m_client.UpdateUserAsync(id, new UserDto { Name = "Anne", Email = "ann@example.org" })).OK.Name.Value);
			Assert.Equal("Anne", m_client.GetUser(id).OK.Name.Value);

			// sign-in passes its query values as one object (the calls the pair overload used to refuse)
			Assert.Equal(id, (await m_client.SignInAsync(new UserDto { Email = "ann@example.org", Password = "secret" })).OK.Id);
			// OAuth sign-in is expected to report user id 1 whatever user was created above.
			Assert.Equal(1, m_client.OAuthSignIn().OK.UserId);
			// The identity token created here must be the only one listed afterwards.
			string token = m_client.CreateIdentityToken().Created.IdentityToken;
			Assert.Equal(token, m_client.ListIdentityTokens().OK.IdentityTokens.Single().IdentityToken);
			Assert.True(m_client.SignOut().NoContent);
			Assert.True(m_client.ForgotPassword("ann@example.org").NoContent);
			Assert.True(m_client.CanResetPassword("reset-token").OK.CanResetPassword);
			// An empty search name is reported as invalid in the OK body, not as an error
			// response.
			Assert.False(m_client.ValidateGroupSearchName(new SearchNameValidationDto { SearchName = "" }).OK.IsValid);
		}

		[Fact]
		public void AccountsAddressesRolesEventsAffiliationsAndPins()
		{
			// Metadata items belong to an account, here 5; the skype kind carries its data in the
			// Skype member, which is read back by item id.
			int itemId = m_client.CreateAccountMetadata(5, new MetadataItemDto { Kind = "skype", Skype = new SkypeDto { Name = "ann" } }).Created.MetadataItemId.Value;
			Assert.Equal("ann", m_client.GetAccountMetadataItemById(5, itemId).OK.Skype.Name);
			// The cover photo is sent as raw bytes with their content type.
			Assert.True(m_client.UpdateCoverPhoto(5, new byte[] { 1, 2 }, "image/jpeg").NoContent);
			// Addresses belong to a user, here 3, and are read back by the returned address id.
			int addressId = m_client.CreateUserAddress(3, new UserAddressDto { City = "Bellingham" }).Created.Id.Value;
			Assert.Equal("Bellingham", m_client.GetUserAddress(3, addressId).OK.City);
			// The role created by the admin call must have id 4, which HasRole then confirms using
			// the string form of the id.
			Assert.Equal(4, m_client.CreateRoleForUserAsAdmin(1, 4, 1).Created.RoleId);
			Assert.True(m_client.HasRole("4").OK.HasRole);

			int eventId = m_client.CreateEvent(new EventDto { Name = "Retreat" }).Created.EventId.Value;
			Assert.Equal("Retreat", m_client.GetEvent(eventId).OK.Name);
			// The created affiliation reports the second argument, 8, as its destination group id.
			Assert.Equal(8, m_client.CreateGroupAffiliation(2, 8, "over").Created.DestinationGroupId);
			var pin = new PinDto { AccountId = 3, Kind = PinKind.Group, ItemId = 5 };
			// Pins are addressed by the whole PinDto, so the first delete of the same pin succeeds
			// and a second finds nothing.
			Assert.True(m_client.CreateOrUpdatePin(pin).NoContent);
			Assert.True(m_client.DeletePin(pin).NoContent);
			Assert.NotNull(m_client.DeletePin(pin).NotFound);
		}

		[Fact]
		public void AdminReferralsMergesAndReservedTokens()
		{
			// Referral ids are strings, unlike the integer ids elsewhere, and a code already held
			// by a referral is reported as unavailable.
			string referralId = m_client.CreateReferralAsAdmin(new ReferralDto { Code = "FRIEND" }).Created.Id;
			Assert.Equal("FRIEND", m_client.GetReferralAsAdmin(referralId).OK.Code);
			Assert.False(m_client.IsReferralCodeAvailableAsAdmin("FRIEND").OK.IsAvailable);
			Assert.True(m_client.MergeUsersAsAdmin(new UserMergeDto { FromUserId = "2", ToUserId = "3" }).NoContent);

			// Reserved tokens are looked up by their text and deleted by their numeric id; once
			// deleted, the lookup by text gives NotFound.
			int tokenId = m_client.CreateReservedTokenAsAdmin(new ReservedTokenDto { Token = "lorem" }).Created.Id.Value;
			Assert.Equal(tokenId, m_client.GetReservedTokenAsAdmin("lorem").OK.Id);
			Assert.Equal(tokenId, m_client.ListReservedTokenAsAdmin().OK.ReservedTokens.Single().Id);
			Assert.True(m_client.DeleteReservedTokenAsAdmin(tokenId).NoContent);
			Assert.NotNull(m_client.GetReservedTokenAsAdmin("lorem").NotFound);
		}

		[Fact]
		public void SettingsGiveOneSourceOfRequestSettings()
		{
			// The client constructor refuses settings that give both a fixed RequestSettings and a
			// RequestSettingsCreator.
			var settings = new AccountServicesClientSettings { RequestSettings = new WebServiceRequestSettings(), RequestSettingsCreator = () => new WebServiceRequestSettings() };
			Assert.Throws<ArgumentException>(() => new AccountServicesClient(m_baseUri, settings));

			// a shared settings object is not signed in place, so no request goes out with another's signature
			var shared = new WebServiceRequestSettings();
			var client = new AccountServicesClient(m_baseUri, new AccountServicesClientSettings { RequestSettings = shared, SignatureKind = "hmacsha1", ConsumerToken = "ct", ConsumerSecret = "cs" });
			Assert.NotNull(client.CreateGroup(new GroupDto { Name = "G" }).Created);
			// The check fails if the client wrote its authorization header into the object it was
			// given.
			Assert.Null(shared.AuthorizationHeader);
		}

		/// <summary>
		/// Set once in the constructor for each test instance.
		/// </summary>
		readonly ServiceHost m_host;
		readonly Uri m_baseUri;
		readonly AccountServicesClient m_client;
	}
}
