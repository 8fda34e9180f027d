/*
 * Builds HttpWebRequest objects that share one user agent and, when a cookie manager is given, one
 * cookie container; the settings overload builds the same request and then applies a timeout.
 */
using System;
using System.Net;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// Creates ordinary HTTP requests carrying the given user agent and the cookies of the given
    /// cookie manager.
    /// </summary>
    public class StandardHttpWebRequestFactory : IHttpWebRequestFactory
    {
        public StandardHttpWebRequestFactory(string userAgent, CookieManager cookieManager)
        {
            m_userAgent = userAgent;
            m_cookieManager = cookieManager;
        }

        public HttpWebRequest CreateHttpWebRequest(Uri uri)
        {
            HttpWebRequest request = WebRequest.CreateHttp(uri);
            request.UserAgent = m_userAgent;
            // Without a cookie manager the request gets no container, so its cookies are neither
            // sent nor kept.
            if (m_cookieManager != null)
                request.CookieContainer = m_cookieManager.CookieContainer;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            return request;
        }

        public HttpWebRequest CreateHttpWebRequest(Uri uri, HttpWebRequestSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");

            HttpWebRequest request = CreateHttpWebRequest(uri);
            // A timeout of 30 seconds becomes 30000 milliseconds; without one the request keeps
            // its own default.
            if (settings.Timeout.HasValue)
                request.Timeout = (int) settings.Timeout.Value.TotalMilliseconds;
            return request;
        }

        private readonly string m_userAgent;
        private readonly CookieManager m_cookieManager;
    }
}
