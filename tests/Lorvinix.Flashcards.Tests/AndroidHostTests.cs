/*
 * Starts the Flashcards app through Instrumentation on a ServiceHost that serves account,
 * touch-point and flashcards handlers, with ServiceEndpoints.DefaultBaseUri pointed at it.
 * XDG_DATA_HOME is set to a unique temporary folder, so launches within one test share their saved
 * data while separate tests do not. Launch builds a new process and starts the SplashScreen, which
 * must land on StacksView. The tests then drive screens, sign in through AuthenticationManager and
 * check what persists across launches. They also check touch-point events, the reauthentication
 * dialog and fragment requests. Dispose clears the variable, replaces Application.Context, stops
 * the host and removes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Lorvinix.Flashcards.Core;
using Lorvinix.Mobile.Accounts;
using Lorvinix.Mobile.Accounts.ViewModels;
using Lorvinix.Mobile.Accounts.ViewModels.Android;
using Lorvinix.Mobile.Android.Utility.Java;
using Lorvinix.Mobile.ViewModels.Android.MvvmCross;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.Flashcards.Tests
{
	/// <summary>
	/// The Flashcards app started on the host's stand-ins: its statistics and tutorial screens, and the Android side
	/// of the accounts (057) and of the view models (060) as it joins them: the account store, the device id, the
	/// reauthentication dialog, the activity events and lifetime monitor, and the requests handed to fragments.
	/// </summary>
	public sealed class AndroidHostTests : IDisposable
	{
		public AndroidHostTests()
		{
			// XDG_DATA_HOME names the per-user data folder on Linux, so the app's files go under
			// m_folder.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_folder);
			// The base URI is set before the handlers are registered, so every endpoint the app
			// resolves through ServiceEndpoints reaches this host.
			ServiceEndpoints.DefaultBaseUri = m_host.BaseUri;
			m_host.Register(ServiceEndpoints.AccountServices, new AccountServicesHandler());
			m_host.Register(ServiceEndpoints.TouchPoints, m_touchPoints);
			m_host.Register(FlashcardsSync.ServiceName, new FlashcardsHandler());
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
			// A fresh Application replaces the context this test's app was created with.
			Application.Context = new Application();
			m_host.Dispose();
			try
			{
				// The recursive delete removes everything the launches wrote under the folder.
				Directory.Delete(m_folder, true);
			}
			catch (IOException)
			{
				// A screen's background load may still hold a file: the temporary folder stays.
			}
		}

		[Fact]
		public async Task AStacksStatisticsAndTheTutorialComeUpWithTheirViews()
		{
			Launch();
			var stacks = (StacksViewModel) ((StacksView) m_android.ResumedActivity).ViewModel;
			stacks.AddCommand.Execute(null);
			// Adding a stack and then opening the first item moves the resumed activity to
			// SectionsView.
			stacks.OpenCommand.Execute(stacks.Items[0]);
			var sections = (SectionsViewModel) ((SectionsView) m_android.ResumedActivity).ViewModel;
			sections.StatisticsCommand.Execute(null);
			var statistics = Assert.IsType<StackStatisticsView>(m_android.ResumedActivity);
			// The view's visibility is read only after LoadTask completes. A new stack has no
			// memorized entries, so both entry layouts are Gone and only the empty-state text is
			// Visible.
			await ((StackStatisticsViewModel) statistics.ViewModel).LoadTask;
			Assert.Equal(new[] { ViewStates.Gone, ViewStates.Gone, ViewStates.Visible }, new[] { Resource.Id.entriesMemorizedLinearLayout, Resource.Id.resetLinearLayout, Resource.Id.noEntriesMemorizedTextView }.Select(x => statistics.FindViewById(x).Visibility).ToArray());

			// Going back leaves the sections screen in front again, so its tutorial command can
			// start the next activity.
			statistics.OnBackPressed();
			sections.TutorialCommand.Execute(null);
			var tutorial = Assert.IsType<TutorialView>(m_android.ResumedActivity);
			Assert.Equal("Swipe left or right to flip the card", tutorial.FindViewById<TextView>(Resource.Id.tutorial_front_top_text).Text);
		}

		[Fact]
		public async Task TheAccountStoreKeepsEachAppsAccountsForTheNextStart()
		{
			Launch();
			Assert.Equal(AuthenticateResult.Success, await SignIn());
			// Signing in twice as the same user in one process succeeds both times.
			Assert.Equal(AuthenticateResult.Success, await SignIn());

			// The second Launch is a new process, so the single account read here comes back from
			// the saved data folder.
			Launch();
			var store = Mvx.Resolve<IAccountStore>();
			Assert.Equal(new[] { AccountServicesHandler.CurrentUserId }, store.GetUserAccounts(AppModel<StacksViewModel>.ApplicationName).Select(x => x.UserId));
			// An account stored under another application name does not stop this app's sign-in.
			store.AddOrUpdateUserAccount(new UserAccount { ApplicationName = "Other", UserId = 7 });
			Assert.Equal(AuthenticateResult.Success, await SignIn());
			store.AddOrUpdateUserAccount(new UserAccount { ApplicationName = AppModel<StacksViewModel>.ApplicationName, UserId = 7 });
			// Once a different user id, 7, is stored for this app's name, signing in as the
			// handler's current user gives FailureCannotChangeUsers.
			Assert.Equal(AuthenticateResult.FailureCannotChangeUsers, await SignIn());
		}

		[Fact]
		public void TheDeviceIdIsMadeAtTheFirstStartAndKept()
		{
			Launch();
			string id = Mvx.Resolve<DeviceManager>().RegistrationId;
			// The registration id is a Guid string, and the second launch reads back the same one.
			Assert.True(Guid.TryParse(id, out _));
			Launch();
			Assert.Equal(id, Mvx.Resolve<DeviceManager>().RegistrationId);
		}

		[Fact]
		public async Task TheFirstStartedScreenStartsTheSessionAndALaterStartDoesNot()
		{
			// This test skips Launch: it initializes the setup and signs in before
			// IMvxAppStart.Start, so the first screen starts with a signed-in user.
			NewProcess();
			MvxAndroidSetupSingleton.EnsureSingletonAvailable(Application.Context).EnsureInitialized();
			await SignIn();
			Mvx.Resolve<IMvxAppStart>().Start();
			var stacks = Assert.IsType<StacksView>(m_android.ResumedActivity);
			// Events are posted asynchronously, so the test polls up to 200 times at 50 ms, about
			// 10 seconds, for the first one.
			for (int i = 0; i < 200 && Events().Count == 0; i++)
				await Task.Delay(50);

			// Stopping and restarting the same activity is a later start. If it logged a session,
			// the list would read session, session, probe instead of session, probe.
			m_android.CallActivityOnStop(stacks);
			m_android.CallActivityOnStart(stacks);
			// The probe event marks the end of the sequence, so everything logged before it has
			// been received when the list is read.
			await Mvx.Resolve<TouchPointsManager>().LogEvent("probe");
			Assert.Equal(new[] { "session", "probe" }, Events().Select(x => (string) x.GetValue("EventType", StringComparison.OrdinalIgnoreCase)));
			Assert.NotNull(Mvx.Resolve<DeviceManager>().RegistrationId);
			// The session event carries the device's registration id.
			Assert.Equal(Mvx.Resolve<DeviceManager>().RegistrationId, (string) Events()[0].GetValue("RegistrationId", StringComparison.OrdinalIgnoreCase));
		}

		[Fact]
		public async Task ReauthenticationShowsOneSignInDialogThatClosesOnSignIn()
		{
			Launch();
			var stacks = (StacksView) m_android.ResumedActivity;
			UserReauthenticationServiceProvider.Service.Reauthenticate();
			var dialog = Assert.IsType<SignInView>(stacks.SupportFragmentManager.FindFragmentByTag("ReauthenticationFragment"));
			// A second Reauthenticate call leaves the same fragment in place instead of adding
			// another.
			UserReauthenticationServiceProvider.Service.Reauthenticate();
			Assert.Same(dialog, stacks.SupportFragmentManager.FindFragmentByTag("ReauthenticationFragment"));

			// The dialog's decor view holds the email field, the password field and the sign-in
			// button at children 0, 1 and 2.
			var fields = (ViewGroup) dialog.Dialog.Window.DecorView;
			((EditText) fields.GetChildAt(0)).Text = "a@example.com";
			((EditText) fields.GetChildAt(1)).Text = "pw";
			fields.GetChildAt(2).PerformClick();
			// The dialog closes only after the asynchronous sign-in, so the test polls up to about
			// 10 seconds.
			for (int i = 0; i < 200 && dialog.Dialog.IsShowing; i++)
				await Task.Delay(50);
			Assert.False(dialog.Dialog.IsShowing);
			// Closing the dialog also removes its fragment from the manager.
			Assert.Null(stacks.SupportFragmentManager.FindFragmentByTag("ReauthenticationFragment"));
		}

		[Fact]
		public void ADialogsRequestReachesItsFragmentWithItsParameters()
		{
			Launch();
			// Values with quotes, a backslash, braces and a null check that the parameters come
			// through the fragment's arguments unchanged.
			var parameters = new Dictionary<string, string> { { "Reason", "it's \\ {'a':'b'}" }, { "Empty", null } };
			Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(SignInViewModel), new MvxBundle(parameters), null, null));
			var dialog = (SignInView) ((StacksView) m_android.ResumedActivity).SupportFragmentManager.FindFragmentByTag(nameof(SignInView));
			Assert.IsType<SignInViewModel>(dialog.ViewModel);
			// DeserializeFragmentRequest reads the request back out of the fragment's Arguments
			// bundle.
			MvxViewModelRequest request = MvxViewModelUtility.DeserializeFragmentRequest(dialog.Arguments);
			Assert.Equal(typeof(SignInViewModel), request.ViewModelType);
			Assert.Equal(parameters, request.ParameterValues);
		}

		/// <summary>A new process of the app, started by the host from its launcher activity.</summary>
		void Launch()
		{
			NewProcess();
			m_android.ExecStartActivity(new Intent(typeof(SplashScreen).GetJavaName()));
			// Starting the SplashScreen must leave StacksView as the resumed activity.
			Assert.IsType<StacksView>(m_android.ResumedActivity);
		}

		void NewProcess()
		{
			LauncherTests.NewProcess();
			// m_android is replaced on each call, so the tests always work with the latest
			// process.
			m_android = new Instrumentation();
			m_android.CallApplicationOnCreate(m_android.NewApplication(typeof(FlashcardsApp)));
		}

		Task<AuthenticateResult> SignIn() => Mvx.Resolve<AuthenticationManager>().SignInAsync("a@example.com", "pw");

		/// <summary>
		/// Returns the events the touch-points handler received on its "eventswithregistration"
		/// endpoint, as JObjects.
		/// </summary>
		IReadOnlyList<JObject> Events() => m_touchPoints.Received("eventswithregistration");

		Instrumentation m_android;
		readonly ServiceHost m_host = new ServiceHost();
		readonly TouchPointsHandler m_touchPoints = new TouchPointsHandler();
		/// <summary>
		/// The folder name comes from a new Guid, so each test instance writes somewhere different.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
	}
}
