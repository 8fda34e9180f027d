/*
 * Each test starts the Flashcards app the way a fresh process would, then drives it from the
 * resumed activity. The constructor points XDG_DATA_HOME at a folder unique to the test, resets
 * the container and configuration locator through NewProcess, and points service endpoints at
 * m_host. It then creates FlashcardsApp, calls its OnCreate and starts SplashScreen. By the time
 * the constructor returns, the stacks screen is resumed. The tests press menu items, clicks,
 * commands and back buttons, and check which activity m_android reports as resumed. Dispose undoes
 * the process-wide state: the variable, Application.Context, the host and the folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Lorvinix.Flashcards.Core;
using Lorvinix.Mobile;
using Lorvinix.Mobile.Accounts;
using Lorvinix.Mobile.Accounts.ViewModels.Android;
using Lorvinix.Mobile.Android.Utility.Java;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Platform;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.Flashcards.Tests
{
	/// <summary>
	/// The app started as the Android host starts it (on the stand-ins): the application, then the launcher activity,
	/// each screen opening the next through the app's own presenter.
	/// </summary>
	public sealed class LauncherTests : IDisposable
	{
		public LauncherTests()
		{
			// Set before the app starts, so anything the app resolves through this variable falls
			// inside the folder that Dispose deletes.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_folder);
			// This must come before the application's OnCreate, so the app's setup registers into
			// an empty container as it would in a new process.
			NewProcess();
			ServiceEndpoints.DefaultBaseUri = m_host.BaseUri;
			// Every test gets account services; the flashcards sync handler is registered only by
			// the tests that need it.
			m_host.Register(ServiceEndpoints.AccountServices, new AccountServicesHandler());
			m_app = m_android.NewApplication(typeof(FlashcardsApp));
			m_android.CallApplicationOnCreate(m_app);
			// The splash activity has already handed over to StacksView here, which is why each
			// test begins by reading ResumedActivity as the stacks screen.
			m_android.ExecStartActivity(new Intent(typeof(SplashScreen).GetJavaName()));
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
			// A fresh Application replaces this test's app as the global context, so the next test
			// does not start against it.
			Application.Context = new Application();
			m_host.Dispose();
			try
			{
				Directory.Delete(m_folder, true);
			}
			catch (IOException)
			{
				// A screen's background load may still hold a file: the temporary folder stays.
			}
		}

		[Fact]
		public void TheLauncherOpensTheStacksScreenWithItsViews()
		{
			var stacks = Assert.IsType<StacksView>(m_android.ResumedActivity);
			Assert.IsType<StacksViewModel>(stacks.ViewModel);
			Assert.NotNull(stacks.FindViewById<MvxListView>(Resource.Id.stacksListView));
			Assert.Equal(ViewStates.Invisible, stacks.FindViewById<ProgressBar>(Resource.Id.progressBar).Visibility);
			Assert.StartsWith("http://serve.ads.example/", stacks.FindViewById<Android.Webkit.WebView>(Resource.Id.webView1).Url);
		}

		[Fact]
		public void ScreensOpenedFromTheStacksScreenComeUpWithTheirViews()
		{
			var stacks = (StacksView) m_android.ResumedActivity;
			// Adding a stack and then clicking list position 0 opens the sections screen for that
			// stack, so the new stack is expected at position 0 with the title "New Stack".
			stacks.OnOptionsItemSelected(new MenuItem(Resource.Id.action_new_stack));
			Assert.True(stacks.FindViewById<MvxListView>(Resource.Id.stacksListView).PerformItemClick(null, 0, 0));
			var sections = Assert.IsType<SectionsView>(m_android.ResumedActivity);
			Assert.Equal("New Stack", ((SectionsViewModel) sections.ViewModel).StackTitle);

			((SectionsViewModel) sections.ViewModel).StudyCommand.Execute(null);
			var study = Assert.IsType<FlashcardView>(m_android.ResumedActivity);
			Assert.NotNull(study.FindViewById(Resource.Id.flashcardsEmpty));

			// Two back presses return to the very same StacksView instance, so the stacks screen
			// is resumed rather than recreated.
			study.OnBackPressed();
			sections.OnBackPressed();
			Assert.Same(stacks, m_android.ResumedActivity);
			stacks.OnOptionsItemSelected(new MenuItem(Resource.Id.action_settings));
			var settings = Assert.IsType<SettingsView>(m_android.ResumedActivity);
			// While signed out, the sign-in button on the settings screen must be enabled.
			Assert.True(settings.FindViewById<Button>(Resource.Id.signed_in_button).Enabled);
		}

		[Fact]
		public async Task SigningInFromTheSettingsOnThisMachinesNetworkReopensTheStacksScreen()
		{
			m_host.Register(FlashcardsSync.ServiceName, new FlashcardsHandler());
			Assert.True(m_app.HasActiveNetwork());
			var first = (StacksView) m_android.ResumedActivity;
			first.OnOptionsItemSelected(new MenuItem(Resource.Id.action_settings));
			var settings = (SettingsView) m_android.ResumedActivity;
			Assert.True(settings.FindViewById<Button>(Resource.Id.signed_in_button).PerformClick());
			// The dialog is found by the tag nameof(SignInView), and its fields are read by child
			// index: 0 is the e-mail, 1 the password, 2 the submit button and 3 the status text.
			var fields = (ViewGroup) ((SignInView) settings.SupportFragmentManager.FindFragmentByTag(nameof(SignInView))).Dialog.Window.DecorView;
			((EditText) fields.GetChildAt(0)).Text = "a@example.com";
			((EditText) fields.GetChildAt(1)).Text = "pw";
			fields.GetChildAt(2).PerformClick();
			// This waits up to 200 × 50 ms = 10 s for sign-in to move the app off the settings
			// screen, and stops polling as soon as it does.
			for (int i = 0; i < 200 && m_android.ResumedActivity == settings; i++)
				await Task.Delay(50);
			var stacks = Assert.IsType<StacksView>(m_android.ResumedActivity);
			// A new StacksView instance is opened, not the first one resumed.
			Assert.NotSame(first, stacks);
			Assert.True(((StacksViewModel) stacks.ViewModel).IsSignedIn);
		}

		[Fact]
		public async Task ASignInWithoutEMailAddressIsRefusedAndTheDialogSaysSo()
		{
			((StacksView) m_android.ResumedActivity).OnOptionsItemSelected(new MenuItem(Resource.Id.action_settings));
			var settings = (SettingsView) m_android.ResumedActivity;
			settings.FindViewById<Button>(Resource.Id.signed_in_button).PerformClick();
			var dialog = (SignInView) settings.SupportFragmentManager.FindFragmentByTag(nameof(SignInView));
			var fields = (ViewGroup) dialog.Dialog.Window.DecorView;
			((EditText) fields.GetChildAt(1)).Text = "pw";
			fields.GetChildAt(2).PerformClick();
			var status = (TextView) fields.GetChildAt(3);
			// This polls for up to 10 s. The Assert.Equal after the loop is what fails on a
			// timeout.
			for (int i = 0; i < 200 && status.Text != Lorvinix.Mobile.Accounts.ViewModels.OurResources.SignInFailed; i++)
				await Task.Delay(50);
			Assert.Equal(Lorvinix.Mobile.Accounts.ViewModels.OurResources.SignInFailed, status.Text);
			Assert.True(dialog.Dialog.IsShowing);
			Assert.False(Mvx.Resolve<AuthenticationManager>().IsSignedIn);
		}

		[Fact]
		public async Task A401DuringSyncAsksToSignInAgainAndRaisesSyncFailed()
		{
			m_host.Register(FlashcardsSync.ServiceName, new Unauthorized());
			// Signing in goes straight through the resolved AuthenticationManager, skipping the
			// dialog.
			await Mvx.Resolve<AuthenticationManager>().SignInAsync("a@example.com", "pw");
			var stacks = (StacksView) m_android.ResumedActivity;
			var failed = new TaskCompletionSource<bool>();
			((StacksViewModel) stacks.ViewModel).SyncFailed += (s, e) => failed.TrySetResult(true);
			stacks.OnOptionsItemSelected(new MenuItem(Resource.Id.action_sync));
			// If the 10 s delay wins the race, Assert.Same fails instead of the test hanging.
			Assert.Same(failed.Task, await Task.WhenAny(failed.Task, Task.Delay(10000)));
			Assert.IsType<SignInView>(stacks.SupportFragmentManager.FindFragmentByTag("ReauthenticationFragment"));
			Assert.Equal(ViewStates.Visible, stacks.FindViewById<ProgressBar>(Resource.Id.progressBar).Visibility);
		}

		/// <summary>
		/// What a new process of the app starts with: an empty container and no configuration assembly yet (the setup
		/// registers it, once per process).
		/// </summary>
		internal static void NewProcess()
		{
			// The private static s_assemblyName is cleared by reflection. If that field were
			// renamed, GetField would return null and SetValue would throw NullReferenceException.
			MvxSimpleIoCContainer.Initialize();
			typeof(Sytato.Utility.Platform.ConfigurationLocator).GetField("s_assemblyName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		sealed class Unauthorized : ServiceHandler
		{
			/// <summary>
			/// Every request is answered with 401, whatever it asks for.
			/// </summary>
			protected override ServiceReply Handle(ServiceRequest request) => ServiceReply.Error(401, "Unauthorized");
		}

		/// <summary>
		/// The item carries only an id and no menu info. That is enough to select menu actions by
		/// resource id through OnOptionsItemSelected.
		/// </summary>
		sealed class MenuItem : Java.Lang.Object, IMenuItem
		{
			public MenuItem(int itemId) { ItemId = itemId; }
			public int ItemId { get; }
			public IContextMenuContextMenuInfo MenuInfo => null;
		}

		readonly Instrumentation m_android = new Instrumentation();
		readonly Application m_app;
		readonly ServiceHost m_host = new ServiceHost();
		/// <summary>
		/// xUnit creates a class instance per test, so each test gets its own GUID-named folder.
		/// </summary>
		readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
	}
}
