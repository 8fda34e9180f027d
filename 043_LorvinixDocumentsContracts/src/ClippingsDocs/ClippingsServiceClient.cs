/*
 * Client for the clippings items web service, built on JsonWebServiceClientBase. Each call posts
 * its request object as JSON to a relative path and returns a typed response that wraps the
 * outcome.
 */
using System;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
    public sealed class ClippingsServiceClient : JsonWebServiceClientBase
    {
        public sealed class GetClippingsItemsResponse
        {
            public GetClippingsItemsResult OK { get; set; }
        }

        public sealed class CreateClippingsItemsResponse
        {
            public Boolean NoContent { get; set; }
        }
        
        public ClippingsServiceClient(Uri baseUri, JsonWebServiceClientSettings settings) : base(baseUri, settings)
        {
        }

        /// <summary>
        /// The items are fetched with a POST to "items/get", carrying the request as the JSON body.
        /// </summary>
        public GetClippingsItemsResponse GetClippingsItems(GetClippingsItemsRequest getItemsRequest, IWorkState state)
        {
            return CreateRequest<GetClippingsItemsResponse>("items/get")
                .WithPostMethod()
                .WithJsonContent(getItemsRequest)
                .GetResponse(state);
        }

        public CreateClippingsItemsResponse CreateClippingsItems(CreateClippingsItemsRequest createClippingsItemsRequest,
            IWorkState state)
        {
            // The request body is compressed, unlike the get call, before it is posted to "items".
            return CreateRequest<CreateClippingsItemsResponse>("items")
                .WithPostMethod()
                .WithContentCompression()
                .WithJsonContent(createClippingsItemsRequest)
                .GetResponse(state);
        }
    }
}
