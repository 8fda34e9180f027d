/*
 * Opens a readable stream over a URI for the web cache, starting at a byte offset. An original
 * string beginning with "http" is fetched through an HTTP request with a Range header. Anything
 * else is opened as a local file path and seeked to the offset. Timeouts, name-resolution failures
 * and connection failures are logged and return empty data with a null stream. Any other
 * WebException has its response disposed and is rethrown.
 */
using System;
using System.IO;
using System.Net;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;

namespace Sytato.DigitalLibrary.WebCache
{
    public sealed class StandardWebCacheManagerPolicy : IWebCacheManagerPolicy
    {
        private static readonly Logger Log = LogManager.GetLogger("WebCacheManagerPolicy");

        private readonly IHttpWebRequestFactory m_webRequestFactory;

        public StandardWebCacheManagerPolicy(IHttpWebRequestFactory webRequestFactory)
        {
            m_webRequestFactory = webRequestFactory;
        }

        public WebCacheStreamData OpenUriStream(Uri uri, long startingPoint)
        {
            HttpWebResponse response;
            Stream responseStream;
            long streamLength;

            // This is a plain prefix test on the original string, so "https" URIs also take this
            // branch.
            if (uri.OriginalString.StartsWith("http"))
            {
                try
                {
                    HttpWebRequest webRequest = m_webRequestFactory.CreateHttpWebRequest(uri);

                    // This asks the server for the bytes from startingPoint to the end of the
                    // resource.
                    webRequest.AddRange((int)startingPoint);

                    response = HttpWebRequestUtility.GetHttpResponse(webRequest);
                    responseStream = response.GetResponseStream();
                    // ContentLength is -1 when the server does not report a length, and that case
                    // is stored as 0.
                    streamLength = response.ContentLength >= 0 ? response.ContentLength : 0;
                }
                catch (WebException ex)
                {
                    if (ex.Status == WebExceptionStatus.Timeout)
                    {
                        Log.Error("Operation timed out for: {0}", uri.AbsoluteUri);
                        // A null stream with length 0 tells the caller the resource could not be
                        // reached, instead of throwing.
                        return new WebCacheStreamData(null, 0, null);
                    }

                    if (ex.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        Log.Error("Failure to resolve name: {0}", uri.Host);
                        return new WebCacheStreamData(null, 0, null);
                    }

                    if (ex.Status == WebExceptionStatus.ConnectFailure)
                    {
                        Log.Error("Connection failure: {0}", uri.AbsoluteUri);
                        return new WebCacheStreamData(null, 0, null);
                    }

                    // The response attached to the exception is released before the exception goes
                    // up to the caller.
                    ExceptionUtility.DisposeResponse(ex);
                    throw;
                }
            }
            else
            {
                responseStream = File.OpenRead(uri.OriginalString);

                responseStream.Seek(startingPoint, SeekOrigin.Begin);

                // The length is the number of bytes left to read. For example, a 1000-byte file
                // opened at 200 gives 800.
                streamLength = responseStream.Length - startingPoint;
                response = null;
            }

            return new WebCacheStreamData(responseStream, streamLength, response);
        }
    }
}
