/*
 * Registers singletons for authentication, service clients and touch points with the MvvmCross
 * container during initialization, and supplies the user-data connector factory bound to the
 * authentication manager. The authentication manager's registration lambda also builds the
 * connector provider factory as a side effect. CreateUserDataConnectorProviderFactory therefore
 * resolves the manager first, so the field is set before it is returned. When the application is
 * activated with a new session, a session start is logged through the touch points manager.
 */
using System;
using System.Threading.Tasks;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Lorvinix.AccountServices.V1.Client;
using Lorvinix.Mobile.ViewModels;
using MvvmCross.Platform;

namespace Lorvinix.Mobile.Accounts.ViewModels
{
    public abstract class AuthenticatedAppModel : AppModelBase
    {
        private static readonly Logger Log = LogManager.GetLogger(typeof(AuthenticatedAppModel).Name);

        private AuthenticatedUserDataConnectorProviderFactory m_authenticatedUserDataConnectorProviderFactory;

        protected AuthenticatedAppModel()
        {
        }

        public override void Initialize()
        {
            using (LogUtility.TimedDebug(Log, "AuthenticatedAppModel.Initialize"))
            {
                base.Initialize();

                // The lambda runs when AuthenticationManager is first resolved, and it also fills
                // m_authenticatedUserDataConnectorProviderFactory, so that field stays null until
                // someone resolves the manager.
                Mvx.RegisterSingleton(() =>
                                      {
                                          var authenticationManager = new AuthenticationManager(Mvx.Resolve<IAccountStore>(), Mvx.Resolve<Mobile.INetworkConnectivityService>(), CreateAuthenticationManagerSettings, Mvx.Resolve<Mobile.IServiceEndpointKindProvider>());
                                          m_authenticatedUserDataConnectorProviderFactory = new AuthenticatedUserDataConnectorProviderFactory(authenticationManager);
                                          return authenticationManager;
                                      });

                // Credentials are fetched through a delegate that resolves AuthenticationManager
                // each time it is invoked, rather than being captured once at registration.
                Mvx.RegisterSingleton(() => new ServiceClientFactory(Mvx.Resolve<CookieManager>(), () => { return Mvx.Resolve<AuthenticationManager>().GetOAuthCredentials(); }, Mvx.Resolve<Mobile.ApplicationInfo>().UserAgent, Mvx.Resolve<AccountsApplicationInfo>().Storefront));

                Mvx.LazyConstructAndRegisterSingleton<TouchPointsManager, TouchPointsManager>();
            }
        }

        protected override Mobile.UserDataConnectorProviderFactory CreateUserDataConnectorProviderFactory()
        {
            Mvx.Resolve<AuthenticationManager>(); // Ensure AuthenticationManager created

            return m_authenticatedUserDataConnectorProviderFactory;
        }

        /// <summary>
        /// Base activation handling runs first, and session start is logged only when isNewSession
        /// is true; being async void, control returns to the caller at the first await.
        /// </summary>
        protected override async void OnApplicationActivatedCore(bool isNewSession)
        {
            base.OnApplicationActivatedCore(isNewSession);

            if (isNewSession)
            {
                await LogSessionStart();
            }
        }

        /// <summary>
        /// DeviceManager must already be registered in the container, or Resolve fails before
        /// registration starts.
        /// </summary>
        protected async Task RegisterDevice()
        {
            DeviceManager deviceManager = Mvx.Resolve<DeviceManager>();
            await deviceManager.Register();
        }

        /// <summary>
        /// Passed as a delegate, so ApplicationInfo, consumer info and CookieManager are read from
        /// the container whenever the manager invokes it, not when Initialize runs.
        /// </summary>
        private static AuthenticationManagerSettings CreateAuthenticationManagerSettings()
        {
            var applicationInfo = Mvx.Resolve<Mobile.ApplicationInfo>();
            var consumerInfo = applicationInfo.GetConsumerInfo();

            return new AuthenticationManagerSettings
                {
                    ApplicationName = applicationInfo.ApplicationName,
                    ConsumerToken = consumerInfo.Token,
                    ConsumerSecret = consumerInfo.Secret,
                    UserAgent = applicationInfo.UserAgent,
                    CookieManager = Mvx.Resolve<CookieManager>(),
                };
        }

        private async Task LogSessionStart()
        {
            TouchPointsManager touchPointsManager = Mvx.Resolve<TouchPointsManager>();

            await touchPointsManager.LogSessionStart();
        }
    }
}
