using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Lorvinix.AccountServices.V1.Client;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;

namespace Lorvinix.Mobile.Accounts
{
    /// <summary>
    /// Signs the user of the app in and out through the account services, keeps the user and the OAuth access
    /// credentials of the session, and records the account in the account store.
    /// </summary>
    public sealed class AuthenticationManager
    {
        private static readonly Logger Log = LogManager.GetLogger(typeof(AuthenticationManager).Name);

        private readonly IAccountStore m_accountStore;
        private readonly INetworkConnectivityService m_networkConnectivityService;
        private readonly Lazy<AuthenticationManagerSettings> m_settings;
        private readonly IServiceEndpointKindProvider m_serviceEndpointKindProvider;
        private readonly object m_lock = new object();
        private UserDto m_user;
        private CredentialsDto m_accessCredentials;

        /// <summary>
        /// The settings are asked for once, at the first sign-in or credentials request.
        /// </summary>
        public AuthenticationManager(IAccountStore accountStore, INetworkConnectivityService networkConnectivityService, Func<AuthenticationManagerSettings> getSettings, IServiceEndpointKindProvider serviceEndpointKindProvider)
        {
            m_accountStore = accountStore;
            m_networkConnectivityService = networkConnectivityService;
            m_settings = new Lazy<AuthenticationManagerSettings>(getSettings);
            m_serviceEndpointKindProvider = serviceEndpointKindProvider;
        }

        /// <summary>
        /// Raised after a sign-in or a sign-out.
        /// </summary>
        public event EventHandler AuthenticationStateChanged;

        public bool IsSignedIn
        {
            get { lock (m_lock) return m_user != null; }
        }

        /// <summary>
        /// The signed-in user; null when signed out.
        /// </summary>
        public UserDto User
        {
            get { lock (m_lock) return m_user; }
        }

        /// <summary>
        /// The credentials that sign the user's requests: the app's consumer and, when signed in, the user's
        /// access token and secret.
        /// </summary>
        public OAuthCredentials GetOAuthCredentials()
        {
            AuthenticationManagerSettings settings = m_settings.Value;
            lock (m_lock)
                return new OAuthCredentials(settings.ConsumerToken, settings.ConsumerSecret, m_accessCredentials?.Token, m_accessCredentials?.Secret);
        }

        /// <summary>
        /// Signs in with the e-mail address and password, then gets the OAuth access credentials of the
        /// session. Another user than the one whose account the app already keeps is refused.
        /// </summary>
        public async Task<AuthenticateResult> SignInAsync(string email, string password)
        {
            if (!m_networkConnectivityService.IsConnected)
                return AuthenticateResult.FailureOther;

            AuthenticationManagerSettings settings = m_settings.Value;
            try
            {
                AccountServicesClient client = CreateClient(settings);
                UserDto user = (await client.SignInAsync(new UserDto { Email = email, Password = password }).ConfigureAwait(false)).OK;
                if (user?.Id == null)
                    return AuthenticateResult.FailureOther;

                if (m_accountStore.GetUserAccounts(settings.ApplicationName).Any(x => x.UserId != user.Id.Value))
                    return AuthenticateResult.FailureCannotChangeUsers;

                UserAccessCredentialsDto credentials = (await client.OAuthSignInAsync().ConfigureAwait(false)).OK;
                if (credentials?.AccessCredentials == null)
                    return AuthenticateResult.FailureOther;

                m_accountStore.AddOrUpdateUserAccount(new UserAccount
                {
                    UserId = user.Id.Value,
                    ImpersonatorId = credentials.ImpersonatorId,
                    Email = email,
                    Alias = credentials.Alias,
                    AccessToken = credentials.AccessCredentials.Token,
                    AccessSecret = credentials.AccessCredentials.Secret,
                    ConsumerToken = settings.ConsumerToken,
                    ApplicationName = settings.ApplicationName,
                });

                lock (m_lock)
                {
                    m_user = user;
                    m_accessCredentials = credentials.AccessCredentials;
                }
            }
            catch (WebServiceException x)
            {
                Log.Warn("Sign-in failed: {0}", x.Message);
                return AuthenticateResult.FailureOther;
            }

            OnAuthenticationStateChanged();
            return AuthenticateResult.Success;
        }

        /// <summary>
        /// Forgets the user and the session's credentials; the account stays in the account store.
        /// </summary>
        public void SignOut()
        {
            lock (m_lock)
            {
                if (m_user == null)
                    return;
                m_user = null;
                m_accessCredentials = null;
            }
            OnAuthenticationStateChanged();
        }

        private AccountServicesClient CreateClient(AuthenticationManagerSettings settings)
        {
            var requestSettings = new WebServiceRequestSettings { CookieManager = settings.CookieManager, DefaultHeaders = new WebHeaderCollection() };
            if (settings.UserAgent != null)
                requestSettings.DefaultHeaders[HttpRequestHeader.UserAgent] = settings.UserAgent;

            return new AccountServicesClient(ServiceEndpoints.GetServiceUri(ServiceEndpoints.AccountServices, m_serviceEndpointKindProvider?.GetKind()),
                new AccountServicesClientSettings
                {
                    RequestSettings = requestSettings,
                    ConsumerToken = settings.ConsumerToken,
                    ConsumerSecret = settings.ConsumerSecret,
                    SignatureKind = "plaintext",
                });
        }

        private void OnAuthenticationStateChanged()
        {
            AuthenticationStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
