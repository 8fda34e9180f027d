using System;
using System.Net;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// Creates the <see cref="HttpWebRequest"/> instances through which a program reaches the web.
    /// </summary>
    public interface IHttpWebRequestFactory
    {
        HttpWebRequest CreateHttpWebRequest(Uri uri);

        HttpWebRequest CreateHttpWebRequest(Uri uri, HttpWebRequestSettings settings);
    }
}
