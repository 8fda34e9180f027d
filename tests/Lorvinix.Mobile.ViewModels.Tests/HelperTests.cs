/*
 * Exercises mobile view-model helpers against an MvvmCross IoC container that is initialized anew
 * for every test. Commands, the named-instance registry, view-model info, binding converters and
 * bundle state are checked on their own. The development tools test registers its services as
 * container singletons before building the tools screen. That screen writes the chosen endpoint
 * kind into a per-test temporary folder, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Lorvinix.Mobile.Update;
using Lorvinix.Mobile.ViewModels.Converters;
using Lorvinix.Mobile.ViewModels.DevelopmentTools;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using Xunit;

namespace Lorvinix.Mobile.ViewModels.Tests
{
	public sealed class HelperTests : IDisposable
	{
		/// <summary>
		/// Unique per test instance because xUnit constructs the class once per test; nothing here
		/// creates the folder, only the endpoint provider writing into it does.
		/// </summary>
		readonly string m_settingsFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));

		public HelperTests()
		{
			// Runs before every test, so the singletons registered below go into a new container
			// and are not shared with other tests.
			MvxSimpleIoCContainer.Initialize();
		}

		public void Dispose()
		{
			// Only the endpoint test causes the folder to exist, and Directory.Delete throws on a
			// missing directory, hence the check.
			if (System.IO.Directory.Exists(m_settingsFolder))
				System.IO.Directory.Delete(m_settingsFolder, true);
		}

		[Fact]
		public void CommandsShareARegisteredHelper()
		{
			// Without a registered helper, a command raises CanExecuteChanged with itself as
			// sender, and removing the handler stops further calls.
			var own = new OurMvxCommandBase();
			object sender = null;
			EventHandler handler = (s, e) => sender = s;
			own.CanExecuteChanged += handler;
			own.RaiseCanExecuteChanged();
			Assert.Same(own, sender);
			own.CanExecuteChanged -= handler;
			sender = null;
			own.RaiseCanExecuteChanged();
			Assert.Null(sender);

			// Once OurMvxWeakCommandHelper is the registered IOurMvxCommandHelper, a handler added
			// on one command fires when another command raises the event, with the raising command
			// as sender.
			Mvx.RegisterSingleton<IOurMvxCommandHelper>(new OurMvxWeakCommandHelper());
			var first = new OurMvxCommandBase();
			var second = new OurMvxCommandBase();
			first.CanExecuteChanged += handler;
			second.RaiseCanExecuteChanged();
			Assert.Same(second, sender);
			// Keeps the handler delegate reachable through the assertions, so the result does not
			// depend on the helper keeping it alive.
			GC.KeepAlive(handler);
		}

		[Fact]
		public void RegistryCreatesNamedInstancesOnce()
		{
			// AddOrOverwriteType makes Find create an instance on the first lookup and return that
			// same instance afterwards. AddOrOverwrite replaces it with the given object. Empty or
			// unknown names give null, and AddOrOverwriteFrom throws NotSupportedException for
			// this registry.
			var registry = new Registry();
			registry.AddOrOverwriteType("list", typeof(List<int>));
			var created = registry.Find("list");
			Assert.NotNull(created);
			Assert.Same(created, registry.Find("list"));
			var added = new List<int>();
			registry.AddOrOverwrite("list", added);
			Assert.Same(added, registry.Find("list"));
			Assert.Null(registry.Find(""));
			Assert.Null(registry.Find("other"));
			Assert.Throws<NotSupportedException>(() => registry.AddOrOverwriteFrom(typeof(Registry).Assembly));
		}

		[Fact]
		public void ViewModelInfoTakesParametersFromAnObject()
		{
			// Each property of the anonymous object becomes a Parameters entry keyed by its name
			// with case kept, and values are stored as strings, so Count = 2 becomes "2". Without
			// parameters, Parameters is null rather than empty.
			var info = ViewModelInfo.Create<Browser.BrowserViewModel>("Web", parameters: new { uri = "http://example.com/", Count = 2 });
			Assert.Equal(typeof(Browser.BrowserViewModel), info.ViewModelType);
			Assert.Equal("http://example.com/", info.Parameters["uri"]);
			Assert.Equal("2", info.Parameters["Count"]);
			Assert.Null(ViewModelInfo.Create<Browser.BrowserViewModel>("Web").Parameters);
		}

		[Fact]
		public void ConvertersMapUrisAndNulls()
		{
			IMvxValueConverter uri = new UriValueConverter();
			// Convert yields the escaped form, so the space comes back as %20, and ConvertBack
			// builds a relative Uri from a relative string. Asking for any other target type
			// throws InvalidOperationException in either direction.
			Assert.Equal("http://example.com/a%20b", uri.Convert(new Uri("http://example.com/a b"), typeof(string), null, CultureInfo.InvariantCulture));
			Assert.Equal(new Uri("rel/path", UriKind.Relative), uri.ConvertBack("rel/path", typeof(Uri), null, CultureInfo.InvariantCulture));
			Assert.Throws<InvalidOperationException>(() => uri.Convert(new Uri("http://example.com/"), typeof(int), null, CultureInfo.InvariantCulture));
			Assert.Throws<InvalidOperationException>(() => uri.ConvertBack("x", typeof(string), null, CultureInfo.InvariantCulture));

			var isNotNull = new IsNotNullValueConverter();
			// Null maps to false; converting back is not supported and yields
			// MvxBindingConstant.UnsetValue.
			Assert.Equal(false, isNotNull.Convert(null, typeof(bool), null, CultureInfo.InvariantCulture));
			Assert.Same(MvxBindingConstant.UnsetValue, isNotNull.ConvertBack(true, typeof(object), null, CultureInfo.InvariantCulture));
		}

		[Fact]
		public void ChildStateRoundTripsThroughABundle()
		{
			// The quote and backslash must come back exactly after the save and reload.
			var child = new StateViewModel { State = "a'b\\c" };
			var bundle = new MvxBundle();
			MvxViewModelStateUtility.SaveChildStateToBundle(child, bundle, "child");
			// The reloaded bundle holds the keys written by StateViewModel.SaveStateToBundle,
			// including "empty" with its null value; a key that was never saved gives null.
			var reloaded = MvxViewModelStateUtility.ReloadChildStateFromBundle(bundle, "child");
			Assert.Equal("a'b\\c", reloaded.Data["state"]);
			Assert.Null(reloaded.Data["empty"]);
			Assert.Null(MvxViewModelStateUtility.ReloadChildStateFromBundle(bundle, "other"));
		}

		[Fact]
		public void SelectingAnEndpointStoresItAndRestarts()
		{
			// One FakeUser serves three interfaces, so restarts are counted in one place and
			// connectivity is reported as connected.
			var user = new FakeUser();
			Mvx.RegisterSingleton<IUserInteraction>(user);
			Mvx.RegisterSingleton<IApplicationUtilityService>(user);
			// The endpoint provider writes into the test's temporary folder, which Dispose deletes
			// afterwards.
			Mvx.RegisterSingleton(new DeviceSettingsServiceEndpointKindProvider(m_settingsFolder));
			Mvx.RegisterSingleton<UpdateManager>(new FakeUpdateManager());
			Mvx.RegisterSingleton<INetworkConnectivityService>(user);

			var tools = new DevelopmentToolsViewModel(new DevelopmentToolViewModelProvider());
			// Tools are positional: index 0 chooses the endpoint (initially "Secure"), index 1 the
			// update channel, index 2 is a label.
			var endpoint = (ServiceEndpointViewModel) tools.Tools[0];
			Assert.Equal("Secure", endpoint.SelectedItem);
			ChoiceDevelopmentToolViewModel requested = null;
			tools.ChoiceRequested += (s, e) => requested = e.Value;
			// SelectToolCommand raises ChoiceRequested carrying the selected tool as Value.
			tools.SelectToolCommand.Execute(endpoint);
			Assert.Same(endpoint, requested);

			// Choosing index 1 stores "Beta" and restarts once; a new provider on the same folder
			// reads it back, so the choice is persisted. Choosing the same index again does not
			// restart, and an index past the choices throws ArgumentOutOfRangeException.
			endpoint.SelectedItemIndex = 1;
			Assert.Equal(1, user.Restarts);
			Assert.Equal("Beta", new DeviceSettingsServiceEndpointKindProvider(m_settingsFolder).GetKind());
			endpoint.SelectedItemIndex = 1;
			Assert.Equal(1, user.Restarts);
			Assert.Throws<ArgumentOutOfRangeException>(() => endpoint.SelectedItemIndex = 5);

			var channel = (UpdateChannelViewModel) tools.Tools[1];
			// Setting the channel updates the resolved update manager's Channel and calls
			// UpdateSoon once.
			channel.SelectedItem = "beta";
			var updates = (FakeUpdateManager) Mvx.Resolve<UpdateManager>();
			Assert.Equal("beta", updates.Channel);
			Assert.Equal(1, updates.Checks);
			// The label reads "Connected" because FakeUser.IsConnected always returns true.
			Assert.Equal("Connected", ((LabelDevelopmentToolViewModel) tools.Tools[2]).Value);
		}

		/// <summary>
		/// Closes LazyNamedInstanceRegistry over object and adds nothing.
		/// </summary>
		sealed class Registry : LazyNamedInstanceRegistry<object>
		{
		}

		sealed class StateViewModel : MvxViewModel
		{
			public string State;

			/// <summary>
			/// Writes an explicit null under "empty" so the round trip can check that null values
			/// survive.
			/// </summary>
			protected override void SaveStateToBundle(IMvxBundle bundle)
			{
				bundle.Data["state"] = State;
				bundle.Data["empty"] = null;
			}
		}

		/// <summary>
		/// Alerts complete immediately, IsConnected is always true, and RestartApp only increments
		/// Restarts.
		/// </summary>
		sealed class FakeUser : IUserInteraction, IApplicationUtilityService, INetworkConnectivityService
		{
			public int Restarts;
			public bool IsConnected => true;
			public Task AlertAsync(string message, string title, string okButton) => Task.FromResult(0);
			public void RestartApp() => Restarts++;
		}

		/// <summary>
		/// Counts UpdateSoon calls in Checks; Channel is read from the base UpdateManager.
		/// </summary>
		sealed class FakeUpdateManager : UpdateManager
		{
			public int Checks;
			public override void UpdateSoon() => Checks++;
		}
	}
}
