using Sytato.Utility.OAuth;

namespace Lorvinix.Mobile.Accounts
{
    /// <summary>
    /// The OAuth consumer and access credentials that sign the requests of the signed-in user.
    /// </summary>
    public sealed class OAuthCredentials
    {
        public OAuthCredentials(string consumerToken, string consumerSecret, string accessToken, string accessSecret)
        {
            ConsumerToken = consumerToken;
            ConsumerSecret = consumerSecret;
            AccessToken = accessToken;
            AccessSecret = accessSecret;
        }

        public string ConsumerToken { get; }
        public string ConsumerSecret { get; }
        public string AccessToken { get; }
        public string AccessSecret { get; }

        /// <summary>
        /// A PLAINTEXT OAuth Authorization header value, which holds for every request.
        /// </summary>
        public string CreateAuthorizationHeaderValue()
        {
            return OAuthUtility.CreateAuthorizationHeaderValue(ConsumerToken, ConsumerSecret, AccessToken, AccessSecret);
        }
    }
}
