using System;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// The cookies of one URI, as the value of a Cookie header.
    /// </summary>
    public sealed class UriCookieHeader
    {
        public UriCookieHeader(Uri uri, string cookieHeader)
        {
            Uri = uri;
            CookieHeader = cookieHeader;
        }

        public Uri Uri { get; private set; }

        public string CookieHeader { get; private set; }
    }
}
