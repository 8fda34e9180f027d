/*
 * Describes a disposable response that carries a content type, a success flag and a body stream.
 */
using System;
using System.IO;
using System.Net.Mime;

namespace Lorvinix.WebBrowser
{
    public interface IWebBrowserCustomResponse : IDisposable
    {
        ContentType ContentType { get; }

        bool Success { get; }

        Stream Stream { get; }
    }
}
