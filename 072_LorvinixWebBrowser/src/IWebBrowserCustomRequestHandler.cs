/*
 * Declares a handler that maps a requested Uri to a custom response.
 */
using System;

namespace Lorvinix.WebBrowser
{
    public interface IWebBrowserCustomRequestHandler
    {
        IWebBrowserCustomResponse GetResponse(Uri uri);
    }
}
