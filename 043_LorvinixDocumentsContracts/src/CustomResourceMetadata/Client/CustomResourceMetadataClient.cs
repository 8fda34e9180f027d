using System;
using System.Net;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace Lorvinix.Documents.CustomResourceMetadata.Client
{
    /// <summary>
    /// Client of the custom resource metadata service, for the calls beside its sync (custom/sync):
    /// the data that brings a client from sync contract version 1 to version 2.
    /// </summary>
    public sealed class CustomResourceMetadataClient : JsonWebServiceClientBase
    {
        public CustomResourceMetadataClient(Uri baseUri, JsonWebServiceClientSettings clientSettings, string authorizationHeader = null)
            : base(baseUri, clientSettings)
        {
            m_authorizationHeader = authorizationHeader;
        }

        /// <summary>
        /// One page of the version 2 values of the items the client knew at <paramref name="revision"/>;
        /// an empty milestone asks for the first page, the milestone of a page for the next one.
        /// </summary>
        public GetV1ToV2UpgradeDataResponse GetV1ToV2UpgradeData(long revision, string milestone)
        {
            return CreateRequest<GetV1ToV2UpgradeDataResponse>("custom/sync/upgradedata", new { revision, milestone }).GetResponse();
        }

        protected override void OnRequestCreated(WebServiceRequestBase request)
        {
            var headers = new WebHeaderCollection { { "x-lorvinix-auth-version", "1.0" } };
            if (m_authorizationHeader != null)
                headers["Authorization"] = m_authorizationHeader;
            WebServiceRequestUtility.WithAdditionalHeaders(request, headers);
        }

        public sealed class GetV1ToV2UpgradeDataResponse : LorvinixAuthenticationWebServiceResponse
        {
            public CustomResourceMetadataUpgradeDataDto OK { get; set; }

            public bool NotFound { get; set; }
        }

        private readonly string m_authorizationHeader;
    }
}
