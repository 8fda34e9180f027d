/*
 * Wraps the document sharing JSON web service in one synchronous or task-returning method per
 * operation. Each method passes CreateRequest a route template whose {placeholders} match
 * properties of an anonymous object, along with any other parameters in that same object. It then
 * chains an HTTP verb and an optional JSON body, and ends with GetResponse or GetResponseAsync.
 * Each result arrives in a nested response class with one property per possible outcome.
 * Operations that can be accepted for later completion return an AsyncResponse, which
 * ProcessAsyncResponse can poll at its Location until the server stops answering Accepted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.DocumentSharing.Contracts;
using Lorvinix.DocumentSharing.Client.Dtos;

namespace Lorvinix.DocumentSharing.Client
{
    /// <summary>
    /// Holds no state of its own beyond what the base class receives in the constructors, so every
    /// operation is a single independent request built from its arguments.
    /// </summary>
    public class DocumentSharingClient : JsonWebServiceClientBase
    {
        /// <summary>
        /// Takes the base address from the BaseUri entry of the client's default Settings, so only
        /// the service settings need to be supplied.
        /// </summary>
        public DocumentSharingClient(JsonWebServiceClientSettings settings)
            : this(Client.Properties.Settings.Default.BaseUri, settings)
        {
        }

        /// <summary>
        /// Use this overload to point the client at a different service address than the configured
        /// one.
        /// </summary>
        public DocumentSharingClient(Uri baseUri, JsonWebServiceClientSettings settings)
            : base(baseUri, settings)
        {
        }

        /// <summary>
        /// Every filter is optional and nullable, so callers name only the ones they need; the same
        /// anonymous object carries all of them to CreateRequest together with the route.
        /// </summary>
        public ListDocumentsResponse ListDocuments(string userId = null, string groupId = null, string show = null,
            string filter = null, string order = null, int? offset = null, int? limit = null,
            bool? includeMetadata = null, string culture = null, string kinds = null)
        {
            return CreateRequest<ListDocumentsResponse>("documents",
                new
                    {
                        userId,
                        groupId,
                        show,
                        filter,
                        order,
                        offset,
                        limit,
                        includeMetadata,
                        culture,
                        kinds,
                    }).GetResponse();
        }

        /// <summary>
        /// Takes the same filters as ListDocuments except kinds, and returns the same response
        /// type, so callers can read both lists the same way.
        /// </summary>
        public ListDocumentsResponse ListDeletedDocuments(string userId = null, string groupId = null,
            string show = null, string filter = null, string order = null, int? offset = null, int? limit = null,
            bool? includeMetadata = null, string culture = null)
        {
            return CreateRequest<ListDocumentsResponse>("documents/deleted",
                new {userId, groupId, show, filter, order, offset, limit, includeMetadata, culture})
                    .GetResponse();
        }

        public GetDocumentResponse GetDocument(Guid documentId, bool? includeMetadata = null, string culture = null)
        {
            // The Guid goes through ToLowerNoDashString, as in every route in this class, so a
            // given document is always addressed by the same string form.
            return CreateRequest<GetDocumentResponse>("documents/{documentId}",
                new {documentId = documentId.ToLowerNoDashString(), includeMetadata, culture})
                    .GetResponse();
        }

        public GetGroupsForDocumentActionResponse GetGroupsForDocumentAction(Guid documentId,
            DocumentActionDto documentAction, int? offset, int? limit)
        {
            // The enum value becomes a route segment through its lowercased name, for example a
            // member named Edit becomes "edit"; ToLowerInvariant keeps this independent of the
            // current culture's casing rules.
            return CreateRequest<GetGroupsForDocumentActionResponse>("documents/{documentId}/actions/{documentAction}/groups",
                new
                    {
                        documentId = documentId.ToLowerNoDashString(),
                        documentAction = documentAction.ToString().ToLowerInvariant(),
                        offset,
                        limit
                    })
                .GetResponse();
        }

        public GetGroupForDocumentActionResponse GetGroupForDocumentAction(Guid documentId,
            DocumentActionDto documentAction, string groupId)
        {
            // The groupId string goes into the route as given, while the document id and action
            // are normalised as in GetGroupsForDocumentAction.
            return CreateRequest<GetGroupForDocumentActionResponse>("documents/{documentId}/actions/{documentAction}/groups/{groupId}",
                new
                    {
                        documentId = documentId.ToLowerNoDashString(),
                        documentAction = documentAction.ToString().ToLowerInvariant(),
                        groupId
                    })
                .GetResponse();
        }

        public GetDocumentResponse GetDeletedDocument(Guid documentId, bool? includeMetadata = null, string culture = null)
        {
            return CreateRequest<GetDocumentResponse>("documents/deleted/{documentId}",
                new {documentId = documentId.ToLowerNoDashString(), includeMetadata, culture})
                    .GetResponse();
        }

        public NoContentAsyncResponse StartCollaboration(Guid documentId, Int64 revisionNumber, string groupId)
        {
            // The document and revision travel in the route, while the group goes in the JSON body
            // as a DocumentChangeSetDto with only GroupId set; the async response can be handed to
            // ProcessAsyncResponse.
            return CreateRequest<NoContentAsyncResponse>(
                "documents/{documentId}/{revisionNumber}/collaboration/start",
                new
                {
                    documentId = documentId.ToLowerNoDashString(),
                    revisionNumber
                })
                .WithPostMethod()
                .WithJsonContent(new DocumentChangeSetDto { GroupId = groupId} )
                .GetResponse();
        }

        public EndCollaborationResponse EndCollaboration(Guid documentId, Int64 revisionNumber)
        {
            // A POST with no body; the response can carry an Ok or Created document id, or the
            // Accepted/Location pair when the work finishes later.
            return CreateRequest<EndCollaborationResponse>(
                "documents/{documentId}/{revisionNumber}/collaboration/end",
                new
                {
                    documentId = documentId.ToLowerNoDashString(),
                    revisionNumber
                })
                .WithPostMethod()
                .GetResponse();
        }

        public NoContentAsyncResponse Connect(Guid documentId)
        {
            // A POST with no body that carries only the document id in its route.
            return
                CreateRequest<NoContentAsyncResponse>("documents/{documentId}/collaboration/connect",
                    new {documentId = documentId.ToLowerNoDashString()}).WithPostMethod()
                    .GetResponse();
        }

        public DisconnectResponse Disconnect(Guid documentId, bool? copy = null)
        {
            // The optional copy flag goes in the same object as the document id, but it has no
            // placeholder in the route template.
            return CreateRequest<DisconnectResponse>(
                "documents/{documentId}/collaboration/disconnect",
                new {documentId = documentId.ToLowerNoDashString(), copy})
                .WithPostMethod()
                .GetResponse();
        }

        public NoContentAsyncResponse Delete(Guid documentId, Int64 revisionNumber)
        {
            // Sends a DELETE to the route that names a specific revision of the document.
            return CreateRequest<NoContentAsyncResponse>("documents/{documentId}/{revisionNumber}",
                new
                {
                    documentId = documentId.ToLowerNoDashString(),
                    revisionNumber
                }).WithDeleteMethod()
                    .GetResponse();
        }

        public NoContentAsyncResponse Undelete(Guid documentId, Int64 revisionNumber)
        {
            // Addresses the revision under the documents/deleted route, with the same route
            // parameters as Delete.
            return CreateRequest<NoContentAsyncResponse>("documents/deleted/{documentId}/{revisionNumber}",
                new
                {
                    documentId = documentId.ToLowerNoDashString(),
                    revisionNumber
                }).WithDeleteMethod()
                    .GetResponse();
        }

        public NoContentAsyncResponse Rename(Guid documentId, Int64 revisionNumber, string title)
        {
            // The new title goes in the JSON body as a DocumentChangeSetDto with only Title set,
            // and the revision number goes in the route.
            return CreateRequest<NoContentAsyncResponse>(
                "documents/{documentId}/{revisionNumber}/rename",
                    new {documentId = documentId.ToLowerNoDashString(), revisionNumber})
                        .WithPostMethod()
                .WithJsonContent(new DocumentChangeSetDto { Title = title })
                .GetResponse();
        }

        public DuplicateDocumentResponse Duplicate(Guid documentId, string title = null)
        {
            var request = CreateRequest<DuplicateDocumentResponse>("documents/{documentId}/duplicate",
                new { documentId = documentId.ToLowerNoDashString() });

            // A body is attached only when a title is given; with a null title the POST is sent
            // without JSON content.
            if (title != null)
            {
                request = request.WithJsonContent(new DocumentChangeSetDto { Title = title });
            }

            return
                request
                    .WithPostMethod()
                    .GetResponse();
        }

        public NoContentResponse AddPublicationGroups(Guid documentId, IEnumerable<string> groupIds)
        {
            // EmptyIfNull turns a null groupIds argument into an empty list, so the body always
            // carries a collection. ToReadOnlyCollection then builds that collection at call time,
            // so a lazy sequence is enumerated before sending.
            return CreateRequest<NoContentResponse>("documents/{documentId}/publication/groups/add",
                new { documentId = documentId.ToLowerNoDashString() })
                .WithPostMethod()
                .WithJsonContent(new GroupIdsDto { GroupIds = groupIds.EmptyIfNull().ToReadOnlyCollection() })
                .GetResponse();
        }

        public NoContentResponse RemovePublicationGroups(Guid documentId, IEnumerable<string> groupIds)
        {
            // Mirrors AddPublicationGroups with the remove route, including the same null handling
            // for groupIds.
            return CreateRequest<NoContentResponse>("documents/{documentId}/publication/groups/remove",
                new { documentId = documentId.ToLowerNoDashString() })
                .WithPostMethod()
                .WithJsonContent(new GroupIdsDto { GroupIds = groupIds.EmptyIfNull().ToReadOnlyCollection() })
                .GetResponse();
        }

        public UpdatePublicationResponse UpdatePublication(Guid documentId, IEnumerable<string> groupIds)
        {
            // A PUT to the publication route whose body is the whole group list, built from
            // groupIds with the same null-to-empty rule as the add and remove calls.
            return CreateRequest<UpdatePublicationResponse>("documents/{documentId}/publication",
                new { documentId = documentId.ToLowerNoDashString() })
                .WithPutMethod()
                .WithJsonContent(new UpdatePublicationDto { GroupIds = groupIds.EmptyIfNull().ToReadOnlyCollection() })
                .GetResponse();
        }

        public RepublishResponse Republish(Guid documentId)
        {
            // A POST with no body that only names the document in its route.
            return CreateRequest<RepublishResponse>("documents/{documentId}/publication/republish",
                new { documentId = documentId.ToLowerNoDashString() })
                .WithPostMethod()
                .GetResponse();
        }

        public CopyResponse Copy(Guid documentId)
        {
            return CreateRequest<CopyResponse>("documents/{documentId}/copy",
                new { documentId = documentId.ToLowerNoDashString() })
                .WithPostMethod()
                .GetResponse();
        }

        public Task<GetDocumentMetadataResponse> GetDocumentMetadataAsync(Guid documentId, CancellationToken cancellationToken)
        {
            // The cancellation token is passed straight to GetResponseAsync, and the request
            // itself is built the same way as in the synchronous methods.
            return CreateRequest<GetDocumentMetadataResponse>("documents/{documentId}/metadata",
                new { documentId = documentId.ToLowerNoDashString() })
                .GetResponseAsync(cancellationToken);
        }

        public Task<UpdateDocumentMetadataResponse> UpdateDocumentMetadataAsync(Guid documentId,
            CollectionChangeSetDto<DocumentMetadataItemDto> changeSet, CancellationToken cancellationToken)
        {
            // Sends the caller's change set unchanged as the JSON body of a PUT on the same route
            // that GetDocumentMetadataAsync reads.
            return CreateRequest<UpdateDocumentMetadataResponse>("documents/{documentId}/metadata",
                new { documentId = documentId.ToLowerNoDashString() })
                .WithPutMethod()
                .WithJsonContent(changeSet)
                .GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// A negative millisecondsToWait (the default -1) lets polling go on until the server stops
        /// answering Accepted. The limit is checked before each poll, so a request can start just
        /// under the limit. For example, with a wait of 2500 and a delay of 1000, polls start near
        /// 0, 1000 and 2000 ms, and the check near 3000 ends the loop. A wait of 0 sends no poll
        /// and returns the input unchanged.
        /// </summary>
        public TAsyncResponse ProcessAsyncResponse<TAsyncResponse>(TAsyncResponse asyncResponse, int millisecondsToWait = -1, int millisecondsToDelay = 1000)
            where TAsyncResponse : AsyncResponse
        {
            // Checked before anything else, because the Accepted and Location checks below
            // dereference the argument.
            if (asyncResponse == null)
                throw new ArgumentNullException("asyncResponse");

            // If response was an 'async' response, attempt to poll the location
            // until content is available.
            

            if (asyncResponse.Accepted && !asyncResponse.Location.IsNullOrEmpty())
            {
                // Measures time from the first poll, so any time spent on the original request
                // does not count against millisecondsToWait.
                Stopwatch sw = Stopwatch.StartNew();
                using (Scope.Create(sw.Stop))
                {
                    while(millisecondsToWait < 0 || sw.ElapsedMilliseconds < millisecondsToWait)
                    {
                        // Each poll replaces asyncResponse, so the next round follows the Location
                        // from the latest answer, and the method returns the last response
                        // received.
                        asyncResponse = CreateRequest<TAsyncResponse>(asyncResponse.Location).GetResponse();
                        // Any outcome other than Accepted, such as NoContent or NotFound, ends
                        // polling at once without a further sleep.
                        if (!asyncResponse.Accepted)
                            break;

                        // Blocks the calling thread between polls; if the time limit runs out, the
                        // last Accepted response is returned as it is.
                        Thread.Sleep(millisecondsToDelay);
                    }
                }
            }

            return asyncResponse;
        }

        protected override void OnRequestCreated(WebServiceRequestBase request)
        {
            // Adds the auth-version header to each request handed to this hook; changing the value
            // here changes it for every operation in this class.
            request.WithAdditionalHeaders(new WebHeaderCollection { { "x-lorvinix-auth-version", "1.0" } });
        }

        // Operation: GetDocument
        public sealed class GetDocumentResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// Holds the document on success, while NotFound marks the other expected outcome.
            /// </summary>
            public DocumentDto Ok { get; set; }
            public bool NotFound { get; set; }
        }

        // Operation: GetGroupsForDocumentAction
        public sealed class GetGroupsForDocumentActionResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// Carries a collection of groups on success, while BadRequest holds the service's
            /// error details when the request is rejected.
            /// </summary>
            public GroupCollectionDto Ok { get; set; }
            public bool NotFound { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
        }

        // Operation: GetGroupForDocumentAction
        public sealed class GetGroupForDocumentActionResponse : LorvinixAuthenticationWebServiceResponse
        {
            public GroupDto Ok { get; set; }
            public bool NotFound { get; set; }
        }


        // Operation: EndCollaboration
        public class EndCollaborationResponse : AsyncResponse
        {
            /// <summary>
            /// Ok and Created both carry a document id, so callers should check both before reading
            /// the result.
            /// </summary>
            public DocumentIdDto Ok { get; set; }
            public DocumentIdDto Created { get; set; }
            public bool NoContent { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
            public bool NotFound { get; set; }
            public bool Conflict { get; set; }
        }

        // Operation: Disconnect
        public class DisconnectResponse : AsyncResponse
        {
            /// <summary>
            /// Created carries the id of a document that results from the disconnect; NoContent
            /// marks completion without one.
            /// </summary>
            public DocumentIdDto Created { get; set; }
            public bool NoContent { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
            public bool NotFound { get; set; }
        }

        // Operation: UpdatePublication
        public sealed class UpdatePublicationResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// Ok and Created both carry the publication, mirroring the two success outcomes of the
            /// PUT.
            /// </summary>
            public PublicationDto Ok { get; set; }
            public PublicationDto Created { get; set; }
            public bool NoContent { get; set; }
            public bool NotFound { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
        }

        // Operation: Republish
        public sealed class RepublishResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// Holds the publication after republishing, or the NotFound and BadRequest outcomes.
            /// </summary>
            public PublicationDto Ok { get; set; }
            public bool NotFound { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
        }

        // Operation: Copy
        public sealed class CopyResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// As with EndCollaboration, either Ok or Created may hold the resulting document id.
            /// </summary>
            public DocumentIdDto Ok { get; set; }
            public DocumentIdDto Created { get; set; }
            public bool NotFound { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
        }

        // Operation: GetDocumentMetadata
        public sealed class GetDocumentMetadataResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// Holds the document's metadata on success.
            /// </summary>
            public DocumentMetadataDto Ok { get; set; }
            public bool NotFound { get; set; }
        }

        // Operation: UpdateDocumentMetadata
        public sealed class UpdateDocumentMetadataResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// Returns the metadata after the change set has been applied, or the error details in
            /// BadRequest.
            /// </summary>
            public DocumentMetadataDto Ok { get; set; }
            public bool NotFound { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
        }

        // Operation: ListDocuments
        public sealed class ListDocumentsResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// Forbidden is the only response in this class with that outcome, and it is specific
            /// to listing.
            /// </summary>
            public ListDocumentsResultDto Ok { get; set; }
            public bool NotFound { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
            public bool Forbidden { get; set; }
        }

        // Operation: Duplicate
        public sealed class DuplicateDocumentResponse : AsyncResponse
        {
            /// <summary>
            /// Apart from the inherited Accepted and Location, the only outcomes are Created with
            /// the new id or NotFound.
            /// </summary>
            public DocumentIdDto Created { get; set; }
            public bool NotFound { get; set; }
        }

        // Operations with no content (just NoContent HTTP result)
        public sealed class NoContentResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// Shared by the publication group add and remove calls, whose success has no body and
            /// is signalled only by NoContent.
            /// </summary>
            public bool NoContent { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
            public bool NotFound { get; set; }
            public bool Conflict { get; set; }
        }

        // Operations with no content async (just NoContent HTTP result)
        public class NoContentAsyncResponse : AsyncResponse
        {
            /// <summary>
            /// Shared by the operations that return no body but may also answer Accepted, so their
            /// results can be passed to ProcessAsyncResponse.
            /// </summary>
            public bool NoContent { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
            public bool NotFound { get; set; }
            public bool Conflict { get; set; }
        }

        // Base type for all responses on an asynchronous operation
        public abstract class AsyncResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// ProcessAsyncResponse polls only when Accepted is true and Location is non-empty, and
            /// it requests the Location value as the next route.
            /// </summary>
            public bool Accepted { get; set; }
            public string Location { get; set; }
        }
    }
}
