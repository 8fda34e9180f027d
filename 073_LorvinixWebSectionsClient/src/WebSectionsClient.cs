/*
 * Fetches a list of web resources from a JSON web service, building on JsonWebServiceClientBase.
 * The constructors set the base URI and an optional authorization value. The OnRequestCreated
 * override sends that value as the Authorization header, next to a fixed auth-version header.
 * GetWebResources rejects null or blank languages, then requests "resources" with the language
 * passed as lang.
 */
using System;
using System.Net;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.WebSections.Client.Dtos;

namespace Lorvinix.WebSections.Client
{
    public sealed class WebSectionsClient : JsonWebServiceClientBase
    {
        private readonly string m_authorizationHeader;

        /// <summary>
        /// Takes the base URI from the default application settings.
        /// </summary>
        public WebSectionsClient(JsonWebServiceClientSettings clientSettings, string authorizationHeader = null) :
            this(Properties.Settings.Default.WebSectionsBaseUri, clientSettings, authorizationHeader)
        {
        }

        public WebSectionsClient(Uri baseUri, JsonWebServiceClientSettings clientSettings, string authorizationHeader = null) :
            base(baseUri, clientSettings)
        {
            m_authorizationHeader = authorizationHeader;
        }

        public GetWebResourcesResponse GetWebResources(string language)
        {
            // Null and blank input fail separately, with ArgumentNullException and
            // ArgumentException.
            if (language == null)
                throw new ArgumentNullException("language");

            if (StringUtility.IsNullOrWhiteSpace(language))
                throw new ArgumentException("language must not be empty.");

            return
                CreateRequest<GetWebResourcesResponse>("resources", new { lang = language })
                    .GetResponse();
        }

        protected override void OnRequestCreated(WebServiceRequestBase request)
        {
            WebHeaderCollection headers = new WebHeaderCollection()
                {
                    { "x-lorvinix-auth-version", "1.0" },
                };

            // Skipped only for null; an empty string is still sent as the header.
            if (m_authorizationHeader != null)
                headers["Authorization"] = m_authorizationHeader;

            request.WithAdditionalHeaders(headers);
        }

        public sealed class GetWebResourcesResponse : LorvinixAuthenticationWebServiceResponse
        {
            public GetWebResourcesResultDto Ok { get; set; }

            public BadRequestResponseDto BadRequest { get; set; }
         }
    }
}
