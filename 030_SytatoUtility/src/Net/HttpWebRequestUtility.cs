using System;
using System.IO;
using System.Net;
using Sytato.Utility.Logging;
using Sytato.Utility.Platform;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// Helpers for getting and reading the responses of <see cref="HttpWebRequest"/>s.
    /// </summary>
    public static class HttpWebRequestUtility
    {
        /// <summary>
        /// Creates a user agent from the program name and the version of the assembly holding the type.
        /// </summary>
        public static string CreateUserAgent(string programName, Type type)
        {
            return PlatformServicesFactory.Create().CreateUserAgent(programName, type.Assembly.GetName().Version, null);
        }

        /// <summary>
        /// Returns the response, also for an error status; throws <see cref="WebException"/> if
        /// no response arrived.
        /// </summary>
        public static HttpWebResponse GetHttpResponse(this HttpWebRequest request)
        {
            try
            {
                return (HttpWebResponse) request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                return (HttpWebResponse) ex.Response;
            }
        }

        /// <summary>
        /// Ends an asynchronous <see cref="HttpWebRequest.BeginGetResponse"/> like <see cref="GetHttpResponse"/>.
        /// </summary>
        public static HttpWebResponse EndGetHttpResponse(this HttpWebRequest request, IAsyncResult asyncResult)
        {
            try
            {
                return (HttpWebResponse) request.EndGetResponse(asyncResult);
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                return (HttpWebResponse) ex.Response;
            }
        }

        /// <summary>
        /// Reads the body of a successful response; returns the default value if the request
        /// fails or its status is not a success.
        /// </summary>
        public static T ReadResponseStream<T>(this HttpWebRequest request, Func<Stream, T> readResponseStream)
        {
            return DoReadResponseStream(() => (HttpWebResponse) request.GetResponse(), Ownership.Owns, request.RequestUri, (response, stream) => readResponseStream(stream));
        }

        public static T ReadResponseStream<T>(HttpWebRequest request, IAsyncResult asyncResult, Func<Stream, T> readResponseStream)
        {
            return DoReadResponseStream(() => (HttpWebResponse) request.EndGetResponse(asyncResult), Ownership.Owns, request.RequestUri, (response, stream) => readResponseStream(stream));
        }

        public static T ReadResponseStream<T>(HttpWebRequest request, IAsyncResult asyncResult, Func<HttpWebResponse, Stream, T> readResponseAndStream)
        {
            return DoReadResponseStream(() => (HttpWebResponse) request.EndGetResponse(asyncResult), Ownership.Owns, request.RequestUri, readResponseAndStream);
        }

        /// <summary>
        /// Gets the response and reads its stream; <see cref="Ownership.Owns"/> closes the response
        /// afterwards. A <see cref="WebException"/> gives the default value.
        /// </summary>
        /// <summary>
        /// Reads the response of a completed web-response action (its result, closed after reading); default when the
        /// request failed.
        /// </summary>
        public static T ReadResponseStream<T>(this Sytato.Utility.Threading.AsyncMethodAsyncAction<WebResponse> responseAction, Func<Stream, T> readResponseStream)
        {
            return DoReadResponseStream(() => (HttpWebResponse) responseAction.Result, Ownership.Owns, null, (response, stream) => readResponseStream(stream));
        }

        internal static T DoReadResponseStream<T>(Func<HttpWebResponse> getResponse, Ownership ownership, Uri uri, Func<HttpWebResponse, Stream, T> readResponseAndStream)
        {
            HttpWebResponse response = null;
            try
            {
                response = getResponse();
                Stream stream = response.GetResponseStream();
                return readResponseAndStream(response, stream);
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                    ex.Response.Close();
                Log.Warn("Reading {0} failed: {1}", uri, ex.Message);
                return default(T);
            }
            finally
            {
                if (response != null && ownership == Ownership.Owns)
                    response.Close();
            }
        }

        private static readonly Logger Log = LogManager.GetLogger("HttpWebRequestUtility");
    }
}
