using System;
using System.Collections.Generic;
using Sytato.Utility.Net;

namespace Sytato.Utility.Json.Web
{
    /// <summary>
    /// Base of clients of JSON web services: creates requests for URIs relative to the service's
    /// base URI, with the client's settings.
    /// </summary>
    public abstract class JsonWebServiceClientBase
    {
        protected JsonWebServiceClientBase(Uri baseUri, JsonWebServiceClientSettings settings)
        {
            if (baseUri == null)
                throw new ArgumentNullException("baseUri");

            m_baseUri = baseUri;
            m_settings = settings ?? new JsonWebServiceClientSettings();
        }

        protected AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(string relativeUri)
        {
            return CreateRequest<TResponse>(relativeUri, null);
        }

        /// <summary>
        /// Creates a request for the pattern under the base URI. Each {name} in the pattern is
        /// replaced with the escaped value of that parameter; the other parameters that are not
        /// null become query parameters. The parameters are the properties of an object or the
        /// pairs of a dictionary. An absolute URI is used as is; a leading slash still stays under
        /// the base URI.
        /// </summary>
        protected AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(string relativeUriPattern, object uriParameters)
        {
            Uri absoluteUri;
            string pattern = !relativeUriPattern.StartsWith("/", StringComparison.Ordinal) && Uri.TryCreate(relativeUriPattern, UriKind.Absolute, out absoluteUri) ?
                relativeUriPattern : m_baseUri.AbsoluteUri.TrimEnd('/') + "/" + relativeUriPattern.TrimStart('/');

            var pairs = uriParameters as IEnumerable<KeyValuePair<string, object>>;
            Uri uri = pairs != null ? UriUtility.FromPattern(pattern, pairs) :
                uriParameters != null ? UriUtility.FromPattern(pattern, uriParameters) : new Uri(pattern);

            var request = new AutoWebServiceRequest<TResponse>(uri)
            {
                Settings = m_settings.RequestSettingsCreator != null ? m_settings.RequestSettingsCreator() : m_settings.RequestSettings,
                JsonInputSettings = m_settings.JsonInputSettings,
            };
            OnRequestCreated(request);
            return request;
        }

        /// <summary>
        /// Called with every request created, for example to add headers.
        /// </summary>
        protected virtual void OnRequestCreated(WebServiceRequestBase request)
        {
        }

        private readonly Uri m_baseUri;
        private readonly JsonWebServiceClientSettings m_settings;
    }
}
