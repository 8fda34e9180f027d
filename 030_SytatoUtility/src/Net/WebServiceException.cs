/*
 * Carries the details of a failed web service request: the method and URI, and whatever status,
 * headers, content type, length and content preview the response gave. Without an explicit
 * message, one is built from the method, URI and status.
 */
using System;
using System.Net;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// Thrown when a web service request fails: no response arrived, or its status was not expected.
    /// </summary>
    [Serializable]
    public class WebServiceException : Exception
    {
        /// <summary>
        /// Leaves every request and response property null.
        /// </summary>
        public WebServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// A null message is replaced by the built one; a non-null one, even an empty one, is kept.
        /// </summary>
        public WebServiceException(string message, string method, Uri requestUri, HttpStatusCode? responseStatusCode,
            WebHeaderCollection responseHeaders, string responseContentType, long? responseContentLength,
            string responseContentPreview, Exception innerException)
            : base(message ?? CreateMessage(method, requestUri, responseStatusCode), innerException)
        {
            Method = method;
            RequestUri = requestUri;
            ResponseStatusCode = responseStatusCode;
            ResponseHeaders = responseHeaders;
            ResponseContentType = responseContentType;
            ResponseContentLength = responseContentLength;
            ResponseContentPreview = responseContentPreview;
        }

        public string Method { get; private set; }

        public Uri RequestUri { get; private set; }

        /// <summary>
        /// Null when no response arrived.
        /// </summary>
        public HttpStatusCode? ResponseStatusCode { get; private set; }

        public WebHeaderCollection ResponseHeaders { get; private set; }

        public string ResponseContentType { get; private set; }

        public long? ResponseContentLength { get; private set; }

        public string ResponseContentPreview { get; private set; }

        public override string ToString()
        {
            // The preview, when present, follows the usual text on its own line, so a logged
            // exception shows it too.
            return ResponseContentPreview == null ? base.ToString() : base.ToString() + Environment.NewLine + ResponseContentPreview;
        }

        private static string CreateMessage(string method, Uri requestUri, HttpStatusCode? statusCode)
        {
            // For GET with status 404 this gives "GET <uri> failed with status 404 (NotFound).";
            // without a status it ends in "failed.".
            return string.Format("{0} {1} failed{2}.", method, requestUri,
                statusCode.HasValue ? string.Format(" with status {0} ({1})", (int) statusCode.Value, statusCode.Value) : "");
        }
    }
}
