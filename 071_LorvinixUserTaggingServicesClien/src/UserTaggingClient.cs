/*
 * Wraps the HTTP endpoints of a tagging web service in async methods on top of
 * JsonWebServiceClientBase. Each method checks its arguments before any request is built, then
 * calls CreateRequest with a path, optionally adds route values or a JSON body and an HTTP method,
 * and awaits GetResponseAsync. The type argument given to CreateRequest is a nested response
 * class, and that class is what the method returns. The nested response classes have properties
 * named after HTTP outcomes, and the two delete calls share one of them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Lorvinix.UserTaggingServices.Client.Dtos;
using Sytato.Utility.Net;

namespace Lorvinix.UserTaggingServices.Client
{
    /// <summary>
    /// Keeps no state of its own; the constructor passes the base URI and settings straight to the
    /// base class.
    /// </summary>
    public sealed class UserTaggingClient
        : JsonWebServiceClientBase
    {
        #region Constructors

        public UserTaggingClient(Uri baseUri, JsonWebServiceClientSettings clientSettings)
            : base(baseUri, clientSettings)
        {
        }

        #endregion

        #region Public interface

        #region CreateTagAsync

        public async Task<CreateTagResponse> CreateTagAsync(CreateTagDto tag)
        {
            // A null tag is rejected here, so nothing is sent.
            if (tag == null) throw new ArgumentNullException("tag");

            // The DTO becomes the JSON body of a POST to "tags".
            return await this.CreateRequest<CreateTagResponse>("tags")
                             .WithJsonContent(tag)
                             .WithPostMethod()
                             .GetResponseAsync()
                             ;
        }

        /// <summary>
        /// OK and BadRequest carry bodies, while NotFound and ServiceUnavailable are plain flags.
        /// </summary>
        public sealed class CreateTagResponse
            : LorvinixAuthenticationWebServiceResponse
        {
            public TagDto OK { get; set; }
            public BadRequestResponseDto BadRequest { get; set; }
            public bool NotFound { get; set; }
            public bool ServiceUnavailable { get; set; }
        }

        #endregion

        #region GetTagAsync

        public async Task<GetTagResponse> GetTagAsync(string tagId)
        {
            // A null id gets ArgumentNullException, while "" or "   " gets ArgumentException from
            // the next check.
            if (tagId == null) throw new ArgumentNullException("tagId");
            if (tagId.IsNullOrWhiteSpace()) throw new ArgumentException("tagId must not be empty or whitespace.");
            

            // The property name of the anonymous object matches the {tagId} placeholder in the
            // path, so renaming either one breaks the binding.
            return  await this.CreateRequest<GetTagResponse>("tags/{tagId}", new { tagId })
                              .GetResponseAsync()
                              ;
        }

        public sealed class GetTagResponse
            : LorvinixAuthenticationWebServiceResponse
        {
            public TagDto OK { get; set; }
            public BadRequestResponseDto BadRequest { get; set; }
            public bool NotFound { get; set; }
            public bool ServiceUnavailable { get; set; }
        }

        #endregion

        #region GetTagsAsync

        public async Task<GetTagsResponse> GetTagsAsync(string resourceId,
                                                        string resourceVersion,
                                                        int? indexedOffset = null,
                                                        int? indexedLength = null,
                                                        string reference = null,
                                                        int? offset = null,
                                                        int? limit = null
            )
        {
            if (resourceId == null) throw new ArgumentNullException(nameof(resourceId));
            if (resourceVersion == null) throw new ArgumentNullException(nameof(resourceVersion));
            // Comparing a null int? with 0 is false in C#, so omitted values pass these range
            // checks. Unlike in GetTagCountsAsync, limit has no check here.
            if (indexedOffset < 0) throw new ArgumentOutOfRangeException(nameof(indexedOffset), "indexedOffset must be greater than or equal to zero.");
            if (indexedLength < 0) throw new ArgumentOutOfRangeException(nameof(indexedLength), "indexedLength must be greater than or equal to zero.");
            if (offset < 0) throw new ArgumentOutOfRangeException(nameof(offset), "offset must be greater than or equal to zero.");
            // The indexed pair goes together: indexedOffset 5 with indexedLength null throws, and
            // both null or both set passes.
            if (indexedOffset.HasValue != indexedLength.HasValue)
                throw new ArgumentException("If either indexedOffset or indexedLength is set, both must be set.");

            // All arguments, including nulls for options left out, go into one anonymous object;
            // the path "tags" has no placeholders for them.
            return await this.CreateRequest<GetTagsResponse>("tags",
                                                             new
                                                             {
                                                                 resourceId,
                                                                 resourceVersion,
                                                                 indexedOffset,
                                                                 indexedLength,
                                                                 reference,
                                                                 offset,
                                                                 limit
                                                             }
                                                             )
                             .GetResponseAsync()
                             ;
        }

        /// <summary>
        /// The OK result is a TagCollectionDto, where the single-tag calls use TagDto.
        /// </summary>
        public sealed class GetTagsResponse
            : LorvinixAuthenticationWebServiceResponse
        {
            public TagCollectionDto OK { get; set; }
            public BadRequestResponseDto BadRequest { get; set; }
            public bool NotFound { get; set; }
            public bool ServiceUnavailable { get; set; }
        }

        #endregion

        #region GetTagCountsAsync

        public async Task<GetTagCountsResponse> GetTagCountsAsync(string reference,
                                                        IEnumerable<string> resourceIds = null,
                                                        int? offset = null,
                                                        int? limit = null
        )
        {
            if (reference == null) throw new ArgumentNullException("reference");
            // Unlike GetTagsAsync, reference is required here and must not be blank.
            if (reference.IsNullOrWhiteSpace()) throw new ArgumentException("reference must not be empty or whitespace.", "reference");
            if (offset < 0) throw new ArgumentOutOfRangeException("offset", "offset must be greater than or equal to zero.");
            // Limit must be at least 1, while offset may be 0; for example, limit 0 throws but
            // offset 0 passes, and null skips both checks.
            if (limit < (1)) throw new ArgumentOutOfRangeException("limit", "limit must be greater than zero.");

            // The request is built before the body, so it can be completed with the DTO below.
            var request = this.CreateRequest<GetTagCountsResponse>("tags/counts");

            // These values go in a JSON body of a POST rather than in the path; resourceIds goes
            // through EmptyIfNull and ToReadOnlyCollection before it is stored.
            var requestDto = new TagCountsRequestDto
            {
                Reference = reference,
                Offset = offset,
                Limit = limit,
                ResourceIds = resourceIds.EmptyIfNull().ToReadOnlyCollection(),
            };

            return  await request.WithJsonContent(requestDto)
                                .WithPostMethod()
                                .GetResponseAsync()
                                ;
        }

        /// <summary>
        /// The OK result is a TagCountCollectionDto.
        /// </summary>
        public sealed class GetTagCountsResponse
            : LorvinixAuthenticationWebServiceResponse
        {
            public TagCountCollectionDto OK { get; set; }
            public BadRequestResponseDto BadRequest { get; set; }
            public bool NotFound { get; set; }
            public bool ServiceUnavailable { get; set; }
        }

        #endregion

        #region DeleteTagAsync

        public async Task<DeleteTagReponse> DeleteTagAsync(string tagId)
        {
            if (tagId == null) throw new ArgumentNullException("tagId");
            // Uses the same null and blank checks as GetTagAsync, so an id that cannot be fetched
            // is also never deleted.
            if (tagId.IsNullOrWhiteSpace()) throw new ArgumentException("tagId must not be empty or whitespace.");

            // Uses the same {tagId} binding as GetTagAsync, but with the DELETE method.
            return await this.CreateRequest<DeleteTagReponse>("tags/{tagId}", new { tagId })
                             .WithDeleteMethod()
                             .GetResponseAsync()
                             ;
        }

        #endregion

        #region DeleteTagsAsync

        /// <summary>
        /// A bulk delete sends the ids as the JSON body of a DELETE to "tags" and reuses the
        /// single-delete response type.
        /// </summary>
        public async Task<DeleteTagReponse> DeleteTagsAsync(TagIdsDto tagIds)
        {
            if (tagIds == null) throw new ArgumentNullException("tagIds");

            return await this.CreateRequest<DeleteTagReponse>("tags")
                             .WithJsonContent(tagIds)
                             .WithDeleteMethod()
                             .GetResponseAsync()
                             ;
        }
       
        /// <summary>
        /// Shared by both delete methods; it has a NoContent flag instead of an OK body, and it has
        /// no NotFound property.
        /// </summary>
        public sealed class DeleteTagReponse
            : LorvinixAuthenticationWebServiceResponse
        {
            public bool NoContent { get; set; }
            public BadRequestResponseDto BadRequest { get; set; }
            public bool ServiceUnavailable { get; set; }
        }

        #endregion

        #endregion
    }
}
