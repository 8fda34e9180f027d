/*
 * Tests AuthenticationManager and TouchPointsManager against account-services and touch-points
 * handlers registered on a ServiceHost. AccountStore acts as both the account store and the
 * network service, and the manager is given it for both roles. The TouchPointsManager's client
 * factory reads credentials from the manager at each call, so what the tests send depends on who
 * is signed in at that moment. Some tests move DefaultBaseUri or the registered reauthentication
 * service, both of which outlive a single test.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;
using Newtonsoft.Json.Linq;
using ServiceStandIns;
using Xunit;

// ServiceEndpoints.DefaultBaseUri and the reauthentication service are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorvinix.Mobile.Accounts.Tests
{
	/// <summary>
	/// The app's account store, network and device, as a platform registers them.
	/// </summary>
	public sealed class AccountStore : IAccountStore, INetworkConnectivityService
	{
		public readonly List<UserAccount> Accounts = new List<UserAccount>();
		public bool IsConnected { get; set; } = true;
		/// <summary>
		/// Each call returns a new read-only list holding only the accounts of the given
		/// application.
		/// </summary>
		public ReadOnlyCollection<UserAccount> GetUserAccounts(string applicationName) => Accounts.Where(x => x.ApplicationName == applicationName).ToList().AsReadOnly();
		public void AddOrUpdateUserAccount(UserAccount userAccount)
		{
			// An account is keyed by user id plus application name, so adding the same pair again
			// replaces the earlier entry.
			Accounts.RemoveAll(x => x.UserId == userAccount.UserId && x.ApplicationName == userAccount.ApplicationName);
			Accounts.Add(userAccount);
		}
	}

	public sealed class TestDeviceManager : DeviceManager
	{
		public override string RegistrationId => "device-1";
		public override Task Register() => Task.CompletedTask;
	}

	public sealed class AccountsTests : IDisposable, IUserReauthenticationService
	{
		public AccountsTests()
		{
			ServiceEndpoints.DefaultBaseUri = m_host.BaseUri;
			m_host.Register(ServiceEndpoints.AccountServices, new AccountServicesHandler());
			// The empty consumer token and secret are passed as they stand. m_store serves as both
			// the account store and the connectivity service.
			m_manager = new AuthenticationManager(m_store, m_store, () => new AuthenticationManagerSettings { ApplicationName = "Flashcards", ConsumerToken = "", ConsumerSecret = "", UserAgent = "Tests" }, null);
			// The factory gets the manager's GetOAuthCredentials method rather than a credential
			// value, so each request carries the credentials current at send time.
			m_touchPoints = new TouchPointsManager(new ServiceClientFactory(null, m_manager.GetOAuthCredentials, "Tests", "test"), m_manager, new TestDeviceManager());
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public async Task SignInGetsTheUserAndCredentialsAndRecordsTheAccount()
		{
			// Sign-in and sign-out each raise AuthenticationStateChanged once, giving the count of
			// 2 checked at the end.
			int changes = 0;
			m_manager.AuthenticationStateChanged += (s, e) => changes++;
			Assert.Equal(AuthenticateResult.Success, await m_manager.SignInAsync("a@example.com", "pw"));
			Assert.True(m_manager.IsSignedIn);
			Assert.Equal(AccountServicesHandler.CurrentUserId, m_manager.User.Id);
			Assert.NotNull(m_manager.GetOAuthCredentials().AccessToken);
			Assert.Equal(AccountServicesHandler.CurrentUserId, m_store.Accounts.Single().UserId);
			m_manager.SignOut();
			Assert.False(m_manager.IsSignedIn);
			Assert.Null(m_manager.GetOAuthCredentials().AccessToken);
			Assert.Equal(2, changes);
		}

		[Fact]
		public async Task SignInFailsForAnotherUserWithoutNetworkOrService()
		{
			// A stored account of user 7 for the same application makes signing in as another user
			// fail with FailureCannotChangeUsers.
			m_store.Accounts.Add(new UserAccount { UserId = 7, ApplicationName = "Flashcards" });
			Assert.Equal(AuthenticateResult.FailureCannotChangeUsers, await m_manager.SignInAsync("a@example.com", "pw"));
			m_store.Accounts.Clear();
			m_store.IsConnected = false;
			Assert.Equal(AuthenticateResult.FailureOther, await m_manager.SignInAsync("a@example.com", "pw"));
			m_store.IsConnected = true;
			// The base URI moves under "none/", where no handler is registered, so the service
			// call fails and sign-in reports FailureOther.
			ServiceEndpoints.DefaultBaseUri = new Uri(m_host.BaseUri, "none/");
			Assert.Equal(AuthenticateResult.FailureOther, await m_manager.SignInAsync("a@example.com", "pw"));
			Assert.False(m_manager.IsSignedIn);
		}

		[Fact]
		public async Task TouchPointsSendsEventsOfSignedInUsersOnly()
		{
			var events = new TouchPointsHandler();
			m_host.Register(ServiceEndpoints.TouchPoints, events);
			await m_touchPoints.LogSessionStart();
			// Before sign-in, starting a session sends nothing to eventswithregistration.
			Assert.Empty(events.Received("eventswithregistration"));

			await m_manager.SignInAsync("a@example.com", "pw");
			await m_touchPoints.LogEvent("Studied", new Dictionary<string, object> { { "cards", 3L } });
			JObject sent = events.Received("eventswithregistration").Single();
			// The four fields are compared as one JArray, so a mismatch reports all of them
			// together. JToken equality compares values, so the long 3 equals the int 3.
			Assert.Equal(new JArray("Studied", AccountServicesHandler.CurrentUserId, "device-1", 3), new JArray(sent["eventType"], sent["userId"], sent["registrationId"], sent["data"]["cards"]));
		}

		[Fact]
		public async Task ARefusedEventAsksForReauthenticationAndIsSwallowed()
		{
			m_host.Register(ServiceEndpoints.TouchPoints, new RefusingHandler());
			// This test class becomes the reauthentication service, and its Reauthenticate counts
			// calls. LogSessionStart completing without throwing after a 401 shows the failure is
			// swallowed.
			UserReauthenticationServiceProvider.RegisterService(this);
			await m_manager.SignInAsync("a@example.com", "pw");
			await m_touchPoints.LogSessionStart();
			Assert.Equal(1, m_reauthentications);
		}

		[Fact]
		public void UserDataPathIsUnderUsers()
		{
			// The path is built with the platform's separator. A null user gives a null path
			// rather than throwing.
			Assert.Equal(Path.Combine("Users", "42"), new UserDto { Id = 42 }.GetUserDataPath());
			Assert.Null(((UserDto) null).GetUserDataPath());
		}

		bool IUserReauthenticationService.IsSignedIn => m_manager.IsSignedIn;
		void IUserReauthenticationService.Reauthenticate() => m_reauthentications++;

		sealed class RefusingHandler : ServiceHandler
		{
			protected override ServiceReply Handle(ServiceRequest request) => ServiceReply.Error(401, "Unauthorized");
		}

		readonly ServiceHost m_host = new ServiceHost();
		readonly AccountStore m_store = new AccountStore();
		readonly AuthenticationManager m_manager;
		readonly TouchPointsManager m_touchPoints;
		int m_reauthentications;
	}
}
