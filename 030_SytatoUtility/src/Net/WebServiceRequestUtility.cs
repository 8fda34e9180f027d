using System.Net;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// Fluent helpers that set up a request and return it, keeping its type.
    /// </summary>
    public static class WebServiceRequestUtility
    {
        public static TRequest WithPostMethod<TRequest>(this TRequest request) where TRequest : WebServiceRequestBase
        {
            request.Method = "POST";
            return request;
        }

        public static TRequest WithPutMethod<TRequest>(this TRequest request) where TRequest : WebServiceRequestBase
        {
            request.Method = "PUT";
            return request;
        }

        /// <summary>
        /// Sets the DELETE method; the request may still carry content.
        /// </summary>
        public static TRequest WithDeleteMethod<TRequest>(this TRequest request) where TRequest : WebServiceRequestBase
        {
            request.Method = "DELETE";
            return request;
        }

        /// <summary>
        /// Sets the settings; null is allowed.
        /// </summary>
        public static TRequest WithSettings<TRequest>(this TRequest request, WebServiceRequestSettings settings) where TRequest : WebServiceRequestBase
        {
            request.Settings = settings;
            return request;
        }

        /// <summary>
        /// Adds the headers to a copy of the request's headers, so a collection shared between
        /// requests is never changed.
        /// </summary>
        public static TRequest WithAdditionalHeaders<TRequest>(this TRequest request, WebHeaderCollection headers) where TRequest : WebServiceRequestBase
        {
            var merged = new WebHeaderCollection();
            if (request.AdditionalHeaders != null)
                merged.Add(request.AdditionalHeaders);
            if (headers != null)
            {
                foreach (string name in headers.AllKeys)
                    merged[name] = headers[name];
            }
            request.AdditionalHeaders = merged;
            return request;
        }

        public static TRequest WithAccept<TRequest>(this TRequest request, string accept) where TRequest : WebServiceRequestBase
        {
            request.Accept = accept;
            return request;
        }

        /// <summary>
        /// Sends If-None-Match with the ETag; null sends no header.
        /// </summary>
        public static TRequest WithIfNoneMatch<TRequest>(this TRequest request, string eTag) where TRequest : WebServiceRequestBase
        {
            return eTag == null ? request : request.WithAdditionalHeaders(new WebHeaderCollection { { "If-None-Match", eTag } });
        }

        public static TRequest WithContent<TRequest>(this TRequest request, WebServiceContent content) where TRequest : WebServiceRequestBase
        {
            request.Content = content;
            return request;
        }

        /// <summary>
        /// Sends the content compressed (see <see cref="CompressedWebRequestUtility"/>).
        /// </summary>
        public static TRequest WithContentCompression<TRequest>(this TRequest request) where TRequest : WebServiceRequestBase
        {
            request.IsContentCompressed = true;
            return request;
        }
    }
}
