using System.Configuration;
using Lorvinix.Mobile;
using Lorvinix.Mobile.Accounts;
using Lorvinix.Mobile.Accounts.ViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Lorvinix.Flashcards.Core
{
	/// <summary>
	/// The Flashcards app: the accounts (through <see cref="AuthenticatedAppModel"/>), the store of the user's
	/// stacks and their sync; it starts on <typeparamref name="TStart"/>, signed in or not.
	/// </summary>
	public sealed class AppModel<TStart> : AuthenticatedAppModel
		where TStart : IMvxViewModel
	{
		public const string ApplicationName = "Flashcards";

		public override void Initialize()
		{
			Mvx.RegisterSingleton(new ApplicationInfo(ApplicationName, "Lorvinix Flashcards/1.0"));
			Mvx.RegisterSingleton(new AccountsApplicationInfo(ConfigurationManager.AppSettings["Storefront"]));
			base.Initialize();

			Mvx.RegisterSingleton(() => new FlashcardsStore(Mvx.Resolve<UserDataConnectorProviderFactory>()));
			Mvx.LazyConstructAndRegisterSingleton<FlashcardsSync, FlashcardsSync>();
			Mvx.RegisterSingleton<AuthenticationViewModelProviderBase>(new AuthenticationViewModelProvider(typeof(TStart)));
			Mvx.RegisterSingleton<IMvxAppStart>(new AppStart());
		}

		/// <summary>
		/// A new session registers the device first, so the session's start is logged with its id.
		/// </summary>
		protected override async void OnApplicationActivatedCore(bool isNewSession)
		{
			if (isNewSession)
				await RegisterDevice();
			base.OnApplicationActivatedCore(isNewSession);
		}

		private sealed class AppStart : MvxNavigatingObject, IMvxAppStart
		{
			public void Start(object hint = null)
			{
				ShowViewModel<TStart>();
			}
		}
	}
}
