using Sytato.Utility.Net;

namespace Lorvinix.Mobile.Accounts
{
    /// <summary>
    /// What the authentication manager signs in with: the app's name (its accounts in the account store),
    /// its OAuth consumer, its user agent and the cookies of its requests.
    /// </summary>
    public sealed class AuthenticationManagerSettings
    {
        public string ApplicationName { get; set; }
        public string ConsumerToken { get; set; }
        public string ConsumerSecret { get; set; }
        public string UserAgent { get; set; }
        public CookieManager CookieManager { get; set; }
    }
}
