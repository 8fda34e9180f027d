/*
 * Web service client that requests visual filter upgrade data for a milestone.
 */
using System;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    public sealed class VisualFilterUpgradeClient : JsonWebServiceClientBase
    {
        public VisualFilterUpgradeClient(Uri baseUri, JsonWebServiceClientSettings clientSettings) : base(baseUri, clientSettings)
        {
        }

        public GetUpgradeDataResponse GetUpgradeData(string milestone)
        {
            // The anonymous object supplies milestone as the request parameter for the relative
            // path visualfilters/sync/upgradedata; the data comes back under Ok.
            return CreateRequest<GetUpgradeDataResponse>("visualfilters/sync/upgradedata", new { milestone }).GetResponse();
        }

        public sealed class GetUpgradeDataResponse
        {
            public VisualFilterUpgradeData Ok { get; set; }
        }
    }
}
