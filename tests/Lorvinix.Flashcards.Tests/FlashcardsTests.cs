/*
 * Builds the app model as the app's setup would, but without Android startup. The constructor
 * initializes a fresh MvvmCross IoC container and points ServiceEndpoints at a ServiceHost with
 * account and flashcards handlers. It registers this class as the account store, which always
 * returns no accounts, as connectivity, which is always connected, as the endpoint kind provider,
 * and as the view dispatcher, which records every request in m_shown. A Device with a fixed id is
 * registered as well. AppModel.Initialize then adds the app's own services, and the data root is
 * set to a temporary folder before FlashcardsStore is resolved. The tests build view models
 * through Mvx.IocConstruct and drive stacks, sync, studying, statistics, settings, the tutorial,
 * converters, the flip animation and the font resizer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Lorvinix.Flashcards.Core;
using Lorvinix.Mobile;
using Lorvinix.Mobile.Accounts;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Plugins.PictureChooser;
using ServiceStandIns;
using Sytato.Utility.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorvinix.Flashcards.Tests
{
	/// <summary>
	/// The app model joined as the app's setup joins it, with the platform's services as a device would register them.
	/// </summary>
	public sealed class FlashcardsTests : IDisposable, IAccountStore, INetworkConnectivityService, IServiceEndpointKindProvider, IMvxViewDispatcher
	{
		/// <summary>
		/// A fixed RegistrationId of "device-1" and a Register that completes at once keep device
		/// registration off the host.
		/// </summary>
		sealed class Device : DeviceManager
		{
			public override string RegistrationId => "device-1";
			public override Task Register() => Task.CompletedTask;
		}

		public FlashcardsTests()
		{
			// Each test gets a new container, so registrations from an earlier test do not carry
			// over.
			MvxSimpleIoCContainer.Initialize();
			ServiceEndpoints.DefaultBaseUri = m_host.BaseUri;
			m_host.Register(ServiceEndpoints.AccountServices, new AccountServicesHandler());
			m_host.Register(FlashcardsSync.ServiceName, m_service);
			Mvx.RegisterSingleton<IAccountStore>(this);
			Mvx.RegisterSingleton<INetworkConnectivityService>(this);
			Mvx.RegisterSingleton<IServiceEndpointKindProvider>(this);
			Mvx.RegisterSingleton<IMvxViewDispatcher>(this);
			Mvx.RegisterSingleton(new CookieManager());
			Mvx.RegisterSingleton<DeviceManager>(new Device());
			// Initialize runs after the platform singletons above are registered, the order in
			// which a device's setup would add them.
			new AppModel<StacksViewModel>().Initialize();
			// The root folder is set before FlashcardsStore is resolved on the next line.
			Mvx.Resolve<UserDataConnectorProviderFactory>().RootFolder = m_folder;
			m_store = Mvx.Resolve<FlashcardsStore>();
		}

		public void Dispose()
		{
			// TheAppStartsOnTheStacksScreenThroughItsSetup swaps Application.Context, so a fresh
			// Application is put back for the next test.
			Android.App.Application.Context = new Android.App.Application();
			m_host.Dispose();
			if (Directory.Exists(m_folder))
				Directory.Delete(m_folder, true);
		}

		[Fact]
		public void TheAppStartsOnTheStacksScreenThroughItsSetup()
		{
			LauncherTests.NewProcess();
			var context = new StartContext();
			Android.App.Application.Context = context;
			new FlashcardsApp(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// Setup builds the app's own container, so the root folder is set again on the
			// container it leaves behind.
			new Setup(context).EnsureInitialized();
			Mvx.Resolve<UserDataConnectorProviderFactory>().RootFolder = m_folder;
			Mvx.Resolve<IMvxAppStart>().Start();
			// StartContext records intent actions instead of starting activities, so exactly one
			// start, ending in StacksView, is expected.
			Assert.EndsWith("StacksView", context.Started.Single());
			// Setup's own connectivity service takes the place of this class's registration.
			Assert.IsType<Lorvinix.Mobile.Android.Utility.NetworkConnectivity.NetworkConnectivityService>(Mvx.Resolve<INetworkConnectivityService>());
			// Nothing has signed in within this container, so the stacks view model starts signed
			// out.
			Assert.False(Mvx.IocConstruct<StacksViewModel>().IsSignedIn);
		}

		sealed class StartContext : Android.App.Application
		{
			public readonly List<string> Started = new List<string>();
			public override void StartActivity(Android.Content.Intent intent) => Started.Add(intent.Action);
		}

		[Fact]
		public void StacksAreListedAddedAndTheSelectedOnesDeleted()
		{
			var stacks = Mvx.IocConstruct<StacksViewModel>();
			for (int i = 0; i < 3; i++)
				stacks.AddCommand.Execute(null);
			// Selecting the first of the three stacks makes SelectedItem index 0.
			stacks.SelectCommand.Execute(stacks.Items[0]);
			Assert.Equal(0, stacks.SelectedItem);
			// Deleting index 2 before index 0 keeps index 0 pointing at the same stack; in the
			// other order the last stack would move to index 1.
			foreach (int index in new[] { 2, 0 })
				stacks.DeleteItemAt(index);
			// A new view model reads from the store, so a single stack confirms that both
			// deletions were saved.
			Assert.Single(Mvx.IocConstruct<StacksViewModel>().Items);
			Assert.Equal(stacks.Items.Select(x => x.Id), m_store.GetStacks().Select(x => x.Id));

			stacks.OpenCommand.Execute(stacks.Items[0]);
			var sections = Mvx.IocConstruct<SectionsViewModel>();
			// OpenCommand went through this class's ShowViewModel, so m_shown holds its request;
			// passing its parameters to Init opens the stack, whose default title is "New Stack".
			sections.CallBundleMethods("Init", new MvxBundle(m_shown.Single().ParameterValues));
			Assert.Equal("New Stack", sections.StackTitle);
		}

		[Fact]
		public async Task SyncRunsOnlySignedInAndReachesAnotherDevice()
		{
			var stacks = Mvx.IocConstruct<StacksViewModel>();
			int finished = 0, failed = 0;
			stacks.SyncFinished += (s, e) => finished++;
			stacks.SyncFailed += (s, e) => failed++;
			// While signed out, StartSync neither finishes nor fails.
			await stacks.StartSync();
			Assert.Equal(0, finished + failed);

			var manager = Mvx.Resolve<AuthenticationManager>();
			await manager.SignInAsync("a@example.com", "pw");
			stacks.AddCommand.Execute(null);
			// The card is added straight to the store for the stack just created, so the sync has
			// data to upload.
			m_store.AddCard(stacks.Items[0].Id, new Card { Front = "λόγος", Back = "word" });
			await stacks.StartSync();
			Assert.Equal(1, finished);

			// another device, where the same user signs in again
			manager.SignOut();
			await manager.SignInAsync("a@example.com", "pw");
			// A new RootFolder gives an empty local store, as on a second device.
			Mvx.Resolve<UserDataConnectorProviderFactory>().RootFolder = Path.Combine(m_folder, "device2");
			var otherDevice = Mvx.IocConstruct<StacksViewModel>();
			Assert.Empty(otherDevice.Items);
			await otherDevice.StartSync();
			// Syncing as the same user downloads the stack together with its card.
			Assert.Equal("word", otherDevice.Items.Single().Cards.Single().Back);

			// another user's device syncs none of them
			manager.SignOut();
			// Signing in as a different user leaves the third device empty after sync.
			await manager.SignInAsync("b@example.com", "pw");
			Mvx.Resolve<UserDataConnectorProviderFactory>().RootFolder = Path.Combine(m_folder, "device3");
			var otherUser = Mvx.IocConstruct<StacksViewModel>();
			await otherUser.StartSync();
			Assert.Empty(otherUser.Items);

			// With Fail set, the next sync of the first view model raises SyncFailed once.
			m_service.Fail = true;
			await stacks.StartSync();
			Assert.Equal(1, failed);
		}

		[Fact]
		public async Task StudyingLoadsFlipsSkipsAndGoesBack()
		{
			Stack stack = AddStack("one", "two");
			var study = await Study(stack.Id);
			var changes = new List<string>();
			study.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
			// The stack holds two cards; study starts on "one" with no previous card.
			Assert.Equal(new object[] { true, "one", false }, new object[] { study.HasItems, study.Front, study.HasPreviousItem });

			// FlippingCard turns the card over to its back.
			study.FlippingCard();
			Assert.False(study.FrontIsShowing);
			// SkipCard raises the AnimateToNextCard property change and moves to "two", front side
			// up, with a previous card now available.
			study.SkipCard();
			Assert.Contains(CardViewModel.AnimateToNextCardProperty, changes);
			Assert.Equal(new object[] { "two", true, true }, new object[] { study.Front, study.FrontIsShowing, study.HasPreviousItem });
			study.PreviousCard();
			Assert.Equal("one", study.Front);

			// A stack with no cards loads with HasItems false.
			var empty = await Study(m_store.AddStack("empty").Id);
			Assert.False(empty.HasItems);
		}

		[Fact]
		public async Task StatisticsCountMemorizedCardsUntilReset()
		{
			Stack stack = AddStack("one", "two");
			var study = await Study(stack.Id);
			study.GotItCommand.Execute(null);
			// GotIt on the first card and MissedIt on the second give one memorized card out of
			// two seen.
			study.MissedItCommand.Execute(null);

			var statistics = Mvx.IocConstruct<StackStatisticsViewModel>();
			statistics.Init(stack.Id);
			// Start begins the load that LoadTask completes, so the counts are read only after
			// awaiting it.
			statistics.Start();
			await statistics.LoadTask;
			Assert.Equal(new object[] { true, 1, 2 }, new object[] { statistics.IsLoaded, statistics.MemorizedCount, statistics.SeenCount });
			// ResetStatistics clears the memorized entries.
			statistics.ResetStatistics();
			Assert.False(statistics.HasEntriesMemorized);
		}

		[Fact]
		public async Task SettingsPersistAndSpacedRepetitionPutsKnownCardsLast()
		{
			var settings = Mvx.IocConstruct<SettingsViewModel>();
			settings.UseSpacedRepetition = true;
			// Before the PictureChooser is registered, choosing a background leaves
			// UseCustomBackground false.
			settings.ChooseBackgroundCommand.Execute(null);
			Assert.False(settings.UseCustomBackground);
			Mvx.RegisterSingleton<IMvxPictureChooserTask>(new PictureChooser());
			// The camera picture is three bytes and the command finishes asynchronously, so the
			// test polls up to 100 times at 50 ms, about 5 seconds.
			settings.TakePictureCommand.Execute(null);
			for (int i = 0; i < 100 && !settings.UseCustomBackground; i++)
				await Task.Delay(50);
			// A new view model reads the saved settings, so all three values must have been
			// persisted.
			var reopened = Mvx.IocConstruct<SettingsViewModel>();
			Assert.Equal(new[] { true, true, true }, new[] { reopened.UseSpacedRepetition, reopened.UseCustomBackground, reopened.PictureIsValid });

			Stack stack = AddStack("one", "two");
			(await Study(stack.Id)).GotItCommand.Execute(null);
			var study = await Study(stack.Id);
			Assert.Equal(new object[] { "two", true }, new object[] { study.Front, study.HasValidCustomBackgroundSettings });
		}

		[Fact]
		public void TutorialFramesAdvanceWithTheirGestures()
		{
			var tutorial = Mvx.IocConstruct<TutorialViewModel>();
			// The flags come in the order right, left, up, down; the first frame enables only
			// right and left.
			Assert.Equal(new[] { true, true, false, false }, Gestures(tutorial));
			tutorial.SetUpNextTutorialFrame();
			Assert.Equal(new[] { false, false, true, false }, Gestures(tutorial));
			tutorial.SetUpNextTutorialFrame();
			Assert.Equal(new[] { false, false, false, true }, Gestures(tutorial));
			// Three more advances end on Frame5.
			for (int i = 0; i < 3; i++)
				tutorial.SetUpNextTutorialFrame();
			Assert.Equal(TutorialFrame.Frame5, tutorial.TutorialFrame);
		}

		[Fact]
		public void ConvertersMapBooleansToVisibility()
		{
			// Each converter is called with a null parameter and culture; the inverted one swaps
			// the two states.
			Assert.Equal(new object[] { ViewStates.Visible, ViewStates.Gone }, new[] { true, false }.Select(x => new VisibleConverter().Convert(x, typeof(ViewStates), null, null)));
			Assert.Equal(new object[] { ViewStates.Gone, ViewStates.Visible }, new[] { true, false }.Select(x => new InvertedVisibleConverter().Convert(x, typeof(ViewStates), null, null)));
		}

		[Fact]
		public void FlipAnimationFlipsTheCardOnceAtHalfTime()
		{
			var tutorial = Mvx.IocConstruct<TutorialViewModel>();
			var flip = new Flip(tutorial);
			// These are the animation's own width and height followed by its parent's width and
			// height.
			flip.Initialize(200, 100, 400, 200);
			// At exactly 0.5 the card has already flipped: the front shows only below half time.
			foreach (float time in new[] { 0f, 0.4f, 0.5f, 0.75f, 1f })
			{
				flip.Apply(time);
				Assert.Equal(time < 0.5f, tutorial.FrontIsShowing);
			}
		}

		[Fact]
		public void FontResizerCutsToWholeWordsThatFit()
		{
			var paint = new TextPaint { TextSize = 20 };
			var size = new System.Drawing.SizeF(100, 100);
			// At text size 20, with two lines in a 100 by 100 box, the sentence is cut after "the
			// quick" and ends with "...". Text that fits comes back unchanged, and null returns
			// null.
			Assert.Equal("the quick ...", FontResizer.AdjustStringToFitConstraintAndroid("the quick brown fox jumps over the lazy dog", paint, 2, size, 20, 1, 0));
			Assert.Equal("short", FontResizer.AdjustStringToFitConstraintAndroid("short", paint, 2, size, 20, 1, 0));
			Assert.Null(FontResizer.AdjustStringToFitConstraintAndroid(null, paint, 2, size, 20, 1, 0));
		}

		sealed class Flip : AndroidFlipAnimation
		{
			public Flip(CardViewModel viewModel) : base(viewModel, FlipDirection.Right_Left, 480) { }
			/// <summary>
			/// Gives the test access to the protected ApplyTransformation at a chosen time.
			/// </summary>
			public void Apply(float time) => ApplyTransformation(time, new Transformation());
		}

		sealed class PictureChooser : IMvxPictureChooserTask
		{
			/// <summary>
			/// The library returns no picture, while the camera returns a three-byte stream.
			/// </summary>
			public Task<Stream> ChoosePictureFromLibrary(int maxPixelDimension, int percentQuality) => Task.FromResult<Stream>(null);
			public Task<Stream> TakePicture(int maxPixelDimension, int percentQuality) => Task.FromResult<Stream>(new MemoryStream(new byte[] { 1, 2, 3 }));
		}

		/// <summary>
		/// The flags come in a fixed order, right, left, up, down, to match the expected arrays.
		/// </summary>
		static bool[] Gestures(TutorialViewModel tutorial) => new[] { tutorial.RightGestureEnabled, tutorial.LeftGestureEnabled, tutorial.UpGestureEnabled, tutorial.DownGestureEnabled };

		Stack AddStack(params string[] fronts)
		{
			Stack stack = m_store.AddStack("Greek");
			foreach (string front in fronts)
				m_store.AddCard(stack.Id, new Card { Front = front, Back = front + " (back)" });
			return stack;
		}

		/// <summary>
		/// Init, Start and the awaited SetViewReady together load the stack's cards, as a shown
		/// screen would.
		/// </summary>
		async Task<FlashcardViewModel> Study(string stackId)
		{
			var study = Mvx.IocConstruct<FlashcardViewModel>();
			study.Init(stackId);
			study.Start();
			await study.SetViewReady();
			Assert.True(study.IsLoaded);
			return study;
		}

		/// <summary>
		/// The account store members keep nothing, so every lookup finds no accounts.
		/// </summary>
		public ReadOnlyCollection<UserAccount> GetUserAccounts(string applicationName) => new List<UserAccount>().AsReadOnly();
		public void AddOrUpdateUserAccount(UserAccount userAccount) { }
		public bool IsConnected => true;
		public string GetKind() => null;
		public void SetKind(string kind) { }
		/// <summary>
		/// Records each request instead of showing a view and reports it as shown.
		/// </summary>
		public bool ShowViewModel(MvxViewModelRequest request) { m_shown.Add(request); return true; }

		readonly ServiceHost m_host = new ServiceHost();
		readonly FlashcardsHandler m_service = new FlashcardsHandler();
		readonly FlashcardsStore m_store;
		readonly List<MvxViewModelRequest> m_shown = new List<MvxViewModelRequest>();
		readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
	}
}
