using Sytato.Utility.Net;

namespace Sytato.Utility.Json.Web
{
    /// <summary>
    /// Fluent helpers that give a request JSON content.
    /// </summary>
    public static class JsonWebServiceRequestUtility
    {
        public static TRequest WithJsonContent<TRequest, TContent>(this TRequest request, TContent content) where TRequest : WebServiceRequestBase
        {
            return request.WithJsonContent(content, null);
        }

        /// <summary>
        /// Sends the content as JSON; null settings are the defaults.
        /// </summary>
        public static TRequest WithJsonContent<TRequest, TContent>(this TRequest request, TContent content, JsonOutputSettings settings) where TRequest : WebServiceRequestBase
        {
            request.Content = JsonWebServiceContent.FromValue(content, settings);
            return request;
        }

        /// <summary>
        /// Sends an empty JSON object.
        /// </summary>
        public static TRequest WithJsonContent<TRequest>(this TRequest request, JsonOutputSettings settings) where TRequest : WebServiceRequestBase
        {
            return request.WithJsonContent(new object(), settings);
        }
    }
}
