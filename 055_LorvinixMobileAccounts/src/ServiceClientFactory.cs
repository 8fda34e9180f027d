using System;
using System.Net;
using Sytato.Utility.Net;
using Lorvinix.TouchPoints.V2.Client;

namespace Lorvinix.Mobile.Accounts
{
    /// <summary>
    /// Makes the web service clients of the signed-in user: each request carries the user's OAuth
    /// credentials (asked for anew for every client), the app's user agent and its cookies.
    /// </summary>
    public sealed class ServiceClientFactory
    {
        private readonly CookieManager m_cookieManager;
        private readonly Func<OAuthCredentials> m_getCredentials;
        private readonly string m_userAgent;
        private readonly string m_storefront;

        public ServiceClientFactory(CookieManager cookieManager, Func<OAuthCredentials> getCredentials, string userAgent, string storefront)
        {
            m_cookieManager = cookieManager;
            m_getCredentials = getCredentials;
            m_userAgent = userAgent;
            m_storefront = storefront;
        }

        public string Storefront
        {
            get { return m_storefront; }
        }

        public TouchPointsLogV2Client CreateTouchPointsClient()
        {
            return new TouchPointsLogV2Client(ServiceEndpoints.GetServiceUri(ServiceEndpoints.TouchPoints), CreateRequestSettings());
        }

        /// <summary>
        /// The request settings of the user's clients, for the app's own service clients too.
        /// </summary>
        public WebServiceRequestSettings CreateRequestSettings()
        {
            var settings = new WebServiceRequestSettings { CookieManager = m_cookieManager, DefaultHeaders = new WebHeaderCollection() };
            if (m_userAgent != null)
                settings.DefaultHeaders[HttpRequestHeader.UserAgent] = m_userAgent;
            OAuthCredentials credentials = m_getCredentials();
            if (credentials != null)
                settings.AuthorizationHeader = credentials.CreateAuthorizationHeaderValue();
            return settings;
        }
    }
}
