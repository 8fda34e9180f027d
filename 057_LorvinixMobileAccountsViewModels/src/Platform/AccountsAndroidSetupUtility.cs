using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using Sytato.Utility.Net;
using Lorvinix.Mobile.Accounts.Android;
using Lorvinix.Mobile.Accounts.ViewModels.Android.Reauthentication;
using Lorvinix.Mobile.ViewModels;

namespace Lorvinix.Mobile.Accounts.ViewModels.Android
{
    /// <summary>
    /// What an app's Android setup adds for the accounts.
    /// </summary>
    public static class AccountsAndroidSetupUtility
    {
        /// <summary>
        /// The assembly of the accounts' views (the sign-in dialog).
        /// </summary>
        public static IEnumerable<Assembly> GetViewAssemblies()
        {
            return new[] { typeof(SignInView).Assembly };
        }

        /// <summary>
        /// Registers the account store, the service endpoint kind, the cookies of the requests and, once the
        /// authentication manager is there, the reauthentication service that shows the sign-in dialog.
        /// </summary>
        public static void InitializePlatformServices(MvxAndroidSetup setup)
        {
            Mvx.LazyConstructAndRegisterSingleton<IAccountStore, AndroidAccountStore>();
            Mvx.RegisterSingleton<IServiceEndpointKindProvider>(() => new DeviceSettingsServiceEndpointKindProvider());
            Mvx.RegisterSingleton(() => new CookieManager());
            Mvx.CallbackWhenRegistered<AuthenticationManager>(authenticationManager =>
                UserReauthenticationServiceProvider.RegisterService(new AndroidUserReauthenticationService(authenticationManager)));
        }
    }
}
