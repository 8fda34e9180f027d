/*
 * The test class itself plays the platform: account store, connectivity service, endpoint-kind
 * provider and view dispatcher. It registers these, with app info, a cookie manager, a device and
 * a view-model provider, in a fresh Mvx container before calling TestAppModel.Initialize. Those
 * registrations must come before Initialize. ShowViewModel records each requested view-model type
 * in m_shown, and the tests compare that list to check which screens the flow asked for.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lorvinix.Mobile.ViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using ServiceStandIns;
using Sytato.Utility.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorvinix.Mobile.Accounts.ViewModels.Tests
{
	public sealed class AuthenticatedAppModelTests : IDisposable, IAccountStore, INetworkConnectivityService, IServiceEndpointKindProvider, IMvxViewDispatcher
	{
		sealed class TestAppModel : AuthenticatedAppModel { }
		sealed class MainViewModel : MvxViewModel { }
		sealed class Device : DeviceManager
		{
			public override string RegistrationId => "device-1";
			public override Task Register() => Task.CompletedTask;
		}

		public AuthenticatedAppModelTests()
		{
			// Resetting the container means each test instance registers its singletons into an
			// empty container.
			MvxSimpleIoCContainer.Initialize();
			ServiceEndpoints.DefaultBaseUri = m_host.BaseUri;
			m_host.Register(ServiceEndpoints.AccountServices, new AccountServicesHandler());
			m_host.Register(ServiceEndpoints.TouchPoints, m_events);
			Mvx.RegisterSingleton<IAccountStore>(this);
			Mvx.RegisterSingleton<INetworkConnectivityService>(this);
			Mvx.RegisterSingleton<IServiceEndpointKindProvider>(this);
			Mvx.RegisterSingleton<IMvxViewDispatcher>(this);
			Mvx.RegisterSingleton(new ApplicationInfo("Tests", "Tests/1.0"));
			Mvx.RegisterSingleton(new AccountsApplicationInfo("test"));
			Mvx.RegisterSingleton(new CookieManager());
			Mvx.RegisterSingleton<DeviceManager>(new Device());
			// MainViewModel is the screen the provider shows after sign-in or registration.
			Mvx.RegisterSingleton<AuthenticationViewModelProviderBase>(new AuthenticationViewModelProvider(typeof(MainViewModel)));
			m_app.Initialize();
		}

		public void Dispose()
		{
			m_host.Dispose();
			if (Directory.Exists(m_folder))
				Directory.Delete(m_folder, true);
		}

		[Fact]
		public async Task SignInFlowsFromTheSignInScreenToTheMainOne()
		{
			var manager = Mvx.Resolve<AuthenticationManager>();
			var start = new AuthenticatedAppStart<MainViewModel, SignInViewModel>(manager);
			start.Start();
			var signIn = Mvx.IocConstruct<SignInViewModel>();
			signIn.Email = "a@example.com";
			signIn.Password = "pw";
			Assert.Equal(AuthenticateResult.Success, await signIn.SignIn());
			Assert.Null(signIn.StatusMessage);
			start.Start();
			// The three entries come from three steps: Start shows SignInViewModel while signed
			// out, the successful sign-in shows MainViewModel, and the second Start, now signed
			// in, shows MainViewModel again.
			Assert.Equal(new[] { typeof(SignInViewModel), typeof(MainViewModel), typeof(MainViewModel) }, m_shown);

			var factory = (AuthenticatedUserDataConnectorProviderFactory) Mvx.Resolve<UserDataConnectorProviderFactory>();
			factory.RootFolder = m_folder;
			// The connector file lands at RootFolder/Users/<user id>/Test.db; the user id comes
			// from the handler's signed-in user, 1.
			factory.CreateConnector("Test.db").Dispose();
			Assert.True(File.Exists(Path.Combine(m_folder, "Users", "1", "Test.db")));

			// Activation logs a session event. It is sent asynchronously, so WaitForEvent polls
			// for it.
			m_app.OnApplicationActivated(true);
			Assert.Equal("session", (string) (await WaitForEvent())["eventType"]);
		}

		[Fact]
		public async Task AFailedSignInSaysWhyAndStaysOnTheScreen()
		{
			// An account of user 9 stored under "Tests" blocks signing in as a different user, so
			// no screen is shown.
			m_accounts.Add(new UserAccount { UserId = 9, ApplicationName = "Tests" });
			var signIn = Mvx.IocConstruct<SignInViewModel>();
			signIn.Email = "a@example.com";
			signIn.Password = "pw";
			Assert.Equal(AuthenticateResult.FailureCannotChangeUsers, await signIn.SignIn());
			Assert.Equal(OurResources.SignInFailedCannotChangeUsers, signIn.StatusMessage);
			Assert.Empty(m_shown);
		}

		[Fact]
		public void TheProviderTakesViewModelsOnlyAndRegistersLikeSignIn()
		{
			// A type that is not a view model is rejected with ArgumentException.
			Assert.Throws<ArgumentException>(() => new AuthenticationViewModelProvider(typeof(string)));
			Assert.True(new AuthenticationViewModelProvider(typeof(MainViewModel)).ShowPostRegisterViewModel());
			Assert.False(new AuthenticationViewModelProvider().ShowPostSignInViewModel());
			// Only ShowPostRegisterViewModel showed anything; the provider built without a type
			// returns false and records nothing.
			Assert.Equal(new[] { typeof(MainViewModel) }, m_shown);
		}

		async Task<Newtonsoft.Json.Linq.JObject> WaitForEvent()
		{
			// This polls up to 100 × 50 ms = 5 s. Single then throws if no event or more than one
			// arrived.
			for (int i = 0; i < 100 && m_events.Received("eventswithregistration").Count == 0; i++)
				await Task.Delay(50);
			return m_events.Received("eventswithregistration").Single();
		}

		/// <summary>
		/// Every stored account is returned whatever the application name, and adding never
		/// replaces an existing entry.
		/// </summary>
		public ReadOnlyCollection<UserAccount> GetUserAccounts(string applicationName) => m_accounts.AsReadOnly();
		public void AddOrUpdateUserAccount(UserAccount userAccount) => m_accounts.Add(userAccount);
		public bool IsConnected => true;
		public string GetKind() => null;
		public void SetKind(string kind) { }
		public bool ShowViewModel(MvxViewModelRequest request) { m_shown.Add(request.ViewModelType); return true; }

		readonly ServiceHost m_host = new ServiceHost();
		readonly TouchPointsHandler m_events = new TouchPointsHandler();
		readonly TestAppModel m_app = new TestAppModel();
		readonly List<UserAccount> m_accounts = new List<UserAccount>();
		readonly List<Type> m_shown = new List<Type>();
		/// <summary>
		/// The folder exists only if a test creates a connector under it, which is why Dispose
		/// checks first.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
	}
}
