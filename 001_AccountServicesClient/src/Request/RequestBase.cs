/*
 * Supplies the shared plumbing every request class uses to build calls against the account
 * service. The constructor copies the base URI and settings into read-only fields, fills in a
 * default JSON input setting, and builds one header collection with an auth-version header.
 * CreateRequest joins a relative path or pattern onto the base URI, and DoCreateRequest wraps the
 * result in an AutoWebServiceRequest carrying those settings and headers. Derived classes chain
 * method and content onto that request and then call GetResponse.
 */
using System;
using System.Net;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace AccountServices.Client.Request
{
    public abstract class RequestBase
    {
        private readonly Uri m_baseUri;
        private readonly WebServiceRequestSettings m_requestSettings;
        private readonly Func<WebServiceRequestSettings> m_requestSettingsCreator;
        private readonly JsonInputSettings m_jsonInputSettings;
        private readonly JsonOutputSettings m_jsonOutputSettings;
        private readonly WebHeaderCollection m_webHeaders;

        protected RequestBase(Uri baseUri, AccountServicesClientSettings settings)
        {
            m_baseUri = baseUri;
            m_requestSettings = settings.RequestSettings;
            m_requestSettingsCreator = settings.RequestSettingsCreator;
            m_webHeaders = new WebHeaderCollection();
            // Every request built by this instance carries this header, because DoCreateRequest
            // passes this one collection as AdditionalHeaders.
            m_webHeaders["x-lorvinix-auth-version"] = "1.0";
            // When the caller supplies no input settings, replies are read with
            // IgnoresExtraProperties set, so JSON properties a DTO lacks do not need matching
            // members.
            m_jsonInputSettings = settings.JsonInputSettings ?? new JsonInputSettings { IgnoresExtraProperties = true };
            m_jsonOutputSettings = settings.JsonOutputSettings;
        }

        protected AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(string relativeUri)
        {
            // The URI is formed by string concatenation, not Uri combination, so the base must end
            // with a slash: a base ending in api/ plus admin/reserved gives api/admin/reserved,
            // while a base ending in api gives apiadmin/reserved.
            return DoCreateRequest<TResponse>(new Uri(m_baseUri + relativeUri));
        }

        protected AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(string relativeUriPattern, object uriParameters)
        {
            return DoCreateRequest<TResponse>(UriUtility.FromPattern(m_baseUri + relativeUriPattern, uriParameters));
        }

        protected AutoWebServiceRequest<TResponse> DoCreateRequest<TResponse>(Uri uri)
        {
            // Fixed RequestSettings win; only when they are null is the creator invoked, once per
            // request, and if both are null WithSettings receives null.
            var settings = m_requestSettings ?? (m_requestSettingsCreator != null ? m_requestSettingsCreator() : null);
            return new AutoWebServiceRequest<TResponse>(uri)
            {
                JsonInputSettings = m_jsonInputSettings,
                AdditionalHeaders = m_webHeaders
            }.WithSettings(settings);
        }

        protected Uri BaseUri
        {
            get { return m_baseUri; }
        }

        protected WebServiceRequestSettings RequestSettings
        {
            get { return m_requestSettings; }
        }

        protected Func<WebServiceRequestSettings> RequestSettingsCreator
        {
            get { return m_requestSettingsCreator; }
        }

        protected JsonInputSettings JsonInputSettings
        {
            get { return m_jsonInputSettings; }
        }

        protected JsonOutputSettings JsonOutputSettings
        {
            get { return m_jsonOutputSettings; }
        }
    }
}
