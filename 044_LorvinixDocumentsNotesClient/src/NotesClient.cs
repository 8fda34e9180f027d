/*
 * Calls a JSON web service for popular highlights and notes documents. Each public method hands
 * the base client a relative path and an anonymous object of parameters, then runs the request
 * with GetResponse. Brace placeholders in a path, such as {documentId}, are named after members of
 * that object. Each result type is a nested class with an OK property holding the body DTO and
 * boolean flags for other outcomes. The OnRequestCreated override adds a fixed auth-version header
 * to the requests it receives.
 */
using System;
using System.Net;
using Lorvinix.Documents.Notes.Contracts;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;

namespace Lorvinix.Documents.Notes.Client
{
    public class NotesClient : JsonWebServiceClientBase
    {
        /// <summary>
        /// Header name and value added in OnRequestCreated; changing the value changes the auth
        /// version the client claims.
        /// </summary>
        private const string XLorvinixAuthVersionHeader = "x-lorvinix-auth-version";
        private const string XLorvinixAuthVersionHeaderValue = "1.0";
        
        /// <summary>
        /// Takes the base URI from the application's default settings, so only the overload below
        /// can point the client elsewhere.
        /// </summary>
        public NotesClient(JsonWebServiceClientSettings clientSettings)
            : base(Properties.Settings.Default.BaseUri, clientSettings)
        {
        }

        public NotesClient(Uri baseUri, JsonWebServiceClientSettings clientSettings) : base(baseUri, clientSettings)
        {
        }

        /// <summary>
        /// The text range start and length are sent as given, with no range check in this method.
        /// </summary>
        public ListPopularHighlightsResponse ListPopularHighlights(string resourceId, string resourceVersion, int textRangeStart, int textRangeLength)
        {
            return base.CreateRequest<ListPopularHighlightsResponse>("popularhighlights", new
            {
                resourceId = resourceId,
                resourceVersion = resourceVersion,
                textRangeStart = textRangeStart,
                textRangeLength = textRangeLength
            }).GetResponse();
        }

        public GetPopularHighlightsExistResponse GetPopularHighlightsExist(string resourceId, string resourceVersion)
        {
            return base.CreateRequest<GetPopularHighlightsExistResponse>("popularhighlights/exist", new
            {
                resourceId = resourceId,
                resourceVersion = resourceVersion
            }).GetResponse();
        }

        /// <summary>
        /// The optional arguments default to null, so this client leaves item inclusion and paging
        /// unspecified unless the caller sets them.
        /// </summary>
        public GetNotesDocumentResponse GetNotesDocument(Guid documentId, bool? includeItems = null, int? limit = null, int? offset = null)
        {
            return base.CreateRequest<GetNotesDocumentResponse>("notes/{documentId}", new
            {
                documentId = documentId,
                includeItems = includeItems,
                limit = limit,
                offset = offset
            }).GetResponse();
        }

        /// <summary>
        /// Pages through a document's items with the same limit and offset pattern as
        /// GetNotesDocument.
        /// </summary>
        public GetNotesItemsResponse GetNotesItems(Guid documentId, int? limit = null, int? offset = null)
        {
            return base.CreateRequest<GetNotesItemsResponse>("notes/{documentId}/items", new
            {
                documentId = documentId,
                limit = limit,
                offset = offset
            }).GetResponse();
        }
        
        /// <summary>
        /// Unlike the other popular-highlights calls, the resource id here is part of the path.
        /// </summary>
        public GetPopularHighlightsForResourceResponse GetPopularHighlightsForResource(string alternativeResourceId, int? limit = null)
        {
            return base.CreateRequest<GetPopularHighlightsForResourceResponse>("popularhighlights/{alternativeResourceId}", new
            {
                alternativeResourceId = alternativeResourceId,
                limit = limit
            }).GetResponse();
        }

        /// <summary>
        /// A new header collection is built on each call, so requests never share one.
        /// </summary>
        protected override void OnRequestCreated(Sytato.Utility.Net.WebServiceRequestBase request)
        {
            request.WithAdditionalHeaders(new WebHeaderCollection { { XLorvinixAuthVersionHeader, XLorvinixAuthVersionHeaderValue }});
        }

        /// <summary>
        /// OK carries the body on success, and BadRequest marks a rejected request.
        /// </summary>
        public sealed class ListPopularHighlightsResponse : AutoWebServiceResponse
        {
            public ListPopularHighlightsResponseDto OK { get; set; }
            public bool BadRequest { get; set; }
        }

        public sealed class GetPopularHighlightsExistResponse : AutoWebServiceResponse
        {
            public GetPopularHighlightsExistResponseDto OK { get; set; }
            public bool BadRequest { get; set; }
        }

        /// <summary>
        /// Unlike the popular-highlights responses, the notes responses derive from
        /// LorvinixAuthenticationWebServiceResponse and report NotFound rather than BadRequest.
        /// </summary>
        public sealed class GetNotesDocumentResponse : LorvinixAuthenticationWebServiceResponse
        {
            public NotesDocumentDto OK { get; set; }
            public bool NotFound { get; set; }
        }

        public sealed class GetNotesItemsResponse : LorvinixAuthenticationWebServiceResponse
        {
            public NotesItemsDto OK { get; set; }
            public bool NotFound { get; set; }
        }

        /// <summary>
        /// Reuses ListPopularHighlightsResponseDto as its body, but can report NotFound as well as
        /// BadRequest.
        /// </summary>
        public sealed class GetPopularHighlightsForResourceResponse : LorvinixAuthenticationWebServiceResponse
        {
            public ListPopularHighlightsResponseDto OK { get; set; }
            public bool BadRequest { get; set; }
            public bool NotFound { get; set; }
        }
    }
}
