/*
 * Base client for an item revision web service, generic over each service's item data type.
 * GetItemRevisions posts the request as JSON to items/get and returns the response wrapper.
 * CreateItemRevisions posts to items with content compression. Each method passes the caller's
 * IWorkState on to GetResponse.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.Sync;


namespace Lorvinix.Documents.Contracts.ItemRevisions
{
    public abstract class ItemRevisionServiceClient<TItemRevisionData> : JsonWebServiceClientBase
    {
        protected ItemRevisionServiceClient(Uri baseUri, JsonWebServiceClientSettings clientSettings)
            : base(baseUri, clientSettings)
        {
        }

        public GetItemRevisionsResponse GetItemRevisions(GetItemRevisionsRequest getItemRevisionsRequest, IWorkState state)
        {
            var request = CreateRequest<GetItemRevisionsResponse>("items/get")
                .WithPostMethod()
                .WithJsonContent(getItemRevisionsRequest);
            return request.GetResponse(state);
        }

        /// <summary>
        /// Compression is applied only to create requests, which carry the item data; the get
        /// request is sent uncompressed.
        /// </summary>
        public CreateItemRevisionsResponse CreateItemRevisions(CreateItemRevisionsRequest<TItemRevisionData> createItemRevisionsRequest, IWorkState state)
        {
            var request = CreateRequest<CreateItemRevisionsResponse>("items")
                .WithPostMethod()
                .WithContentCompression()
                .WithJsonContent(createItemRevisionsRequest);
            return request.GetResponse(state);
        }

        #region Response

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "See message")]
        public sealed class GetItemRevisionsResponse
        {
            /// <summary>
            /// Holds the returned item revisions result, typed by TItemRevisionData.
            /// </summary>
            public GetItemRevisionsResult<TItemRevisionData> Ok { get; set; }
        }

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "See message")]
        public sealed class CreateItemRevisionsResponse
        {
            /// <summary>
            /// A create response carries only this flag and no item data.
            /// </summary>
            public bool NoContent { get; set; }
        }

        #endregion
    }
}
