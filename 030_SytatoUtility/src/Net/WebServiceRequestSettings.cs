using System;
using System.Net;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// Settings shared by the web service requests of one client: authorization, cookies, default
    /// headers and timeout.
    /// </summary>
    public class WebServiceRequestSettings
    {
        /// <summary>
        /// Sent as the Authorization header when not null.
        /// </summary>
        public string AuthorizationHeader { get; set; }

        /// <summary>
        /// Supplies and stores the cookies of the requests; null sends no cookies.
        /// </summary>
        public CookieManager CookieManager { get; set; }

        /// <summary>
        /// Headers sent with every request; a request's own headers win.
        /// </summary>
        public WebHeaderCollection DefaultHeaders { get; set; }

        /// <summary>
        /// The time a request may take; null means no limit.
        /// </summary>
        public TimeSpan? DefaultTimeout { get; set; }

        /// <summary>
        /// Returns a copy; the cookie manager is shared, the headers are copied.
        /// </summary>
        public WebServiceRequestSettings Clone()
        {
            var clone = (WebServiceRequestSettings) MemberwiseClone();
            if (DefaultHeaders != null)
            {
                clone.DefaultHeaders = new WebHeaderCollection();
                clone.DefaultHeaders.Add(DefaultHeaders);
            }
            return clone;
        }
    }
}
