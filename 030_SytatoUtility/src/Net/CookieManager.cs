using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// Keeps the cookies of a user across web service requests, so they can be saved and loaded.
    /// </summary>
    public sealed class CookieManager
    {
        public CookieManager()
            : this(Enumerable.Empty<UriCookieHeader>())
        {
        }

        /// <summary>
        /// Loads saved cookies; a malformed header throws <see cref="CookieException"/>.
        /// </summary>
        public CookieManager(IEnumerable<UriCookieHeader> cookies)
        {
            m_container = new CookieContainer();
            m_uris = new HashSet<Uri>();
            foreach (UriCookieHeader cookie in cookies)
            {
                m_container.SetCookies(cookie.Uri, cookie.CookieHeader);
                m_uris.Add(cookie.Uri);
            }
        }

        /// <summary>
        /// Raised when a response has set cookies.
        /// </summary>
        public event EventHandler CookiesChanged;

        /// <summary>
        /// Returns the current cookies of each URI that has received any.
        /// </summary>
        public IEnumerable<UriCookieHeader> GetCookies()
        {
            lock (m_uris)
            {
                return m_uris
                    .Select(uri => new UriCookieHeader(uri, m_container.GetCookieHeader(uri)))
                    .Where(header => header.CookieHeader.Length != 0)
                    .ToList();
            }
        }

        internal CookieContainer CookieContainer
        {
            get { return m_container; }
        }

        /// <summary>
        /// Called with every response received through <see cref="CookieContainer"/>.
        /// </summary>
        internal void OnResponseReceived(Uri uri, WebHeaderCollection headers)
        {
            if (headers["Set-Cookie"] == null)
                return;

            lock (m_uris)
                m_uris.Add(new Uri(uri.GetLeftPart(UriPartial.Authority) + "/"));

            EventHandler handler = CookiesChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private readonly CookieContainer m_container;
        private readonly HashSet<Uri> m_uris;
    }
}
