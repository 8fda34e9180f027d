using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.UserTaggingServices.Client.Dtos;

namespace Lorvinix.UserTaggingServices.Client
{
    /// <summary>
    /// A client for APIs accessible to the administrative portal
    /// </summary>
    public sealed class UserTaggingAdminClient : JsonWebServiceClientBase
    {
        /// <summary>
        /// Response to <see cref="UserTaggingAdminClient.DeleteTagAsync"/>.
        /// </summary>
        public sealed class DeleteTagReponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// The tag identifier was valid and the response was 204 (No Content).
            /// </summary>
            public bool NoContent { get; set; }

            /// <summary>
            /// The tag identifier has an invalid format and the response was 400 (Bad Request).
            /// </summary>
            public BadRequestResponseDto BadRequest { get; set; }

            /// <summary>
            /// The tag identifier was not found, either due to a non-existent tag or insufficient
            /// permission. The response was 404 (Not Found).
            /// </summary>
            public bool NotFound { get; set; }
        }

        /// <summary>
        /// Response to <see cref="UserTaggingAdminClient.ResolveFlagsForTagAsync"/>.
        /// </summary>
        public sealed class ResolveFlagsResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// The response was 204 (No Content).
            /// </summary>
            public bool NoContent { get; set; }
        }

        /// <summary>
        /// Response to <see cref="UserTaggingAdminClient.GetFlaggedTagsAsync"/>.
        /// </summary>
        public sealed class FlaggedTagsResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// Success. The response was 200 (OK).
            /// </summary>
            public ReadOnlyCollection<FlagCountDto> OK { get; set; }

            /// <summary>
            /// The offset, limit, or query string is invalid. The response was 400 (Bad Request).
            /// </summary>
            public BadRequestResponseDto BadRequest { get; set; }
        }

        /// <summary>
        /// Response to <see cref="UserTaggingAdminClient.RestrictUser"/> or
        /// <see cref="UserTaggingAdminClient.UnrestrictUser"/>.
        /// </summary>
        public sealed class RestrictUserResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            /// The response was 204 (No Content).
            /// </summary>
            public bool NoContent { get; set; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserTaggingAdminClient"/> class.
        /// </summary>
        /// <param name="baseUri">
        /// The base URL of the web service to access.
        /// </param>
        /// <param name="clientSettings">
        /// Describes how to create and initialize <see cref="global::System.Net.HttpWebRequest"/>
        /// instances. Use <c>null</c> if default settings are suitable for all requests.
        /// </param>
        public UserTaggingAdminClient(
            Uri baseUri,
            JsonWebServiceClientSettings clientSettings)
            : base(baseUri, clientSettings)
        {
        }

        /// <summary>
        /// Deletes a single tag.
        /// </summary>
        /// <param name="tagId">Specifies the tag identifier.</param>
        public async Task<DeleteTagReponse> DeleteTagAsync(string tagId)
        {
            // A null tag identifier is rejected with ArgumentNullException before the whitespace
            // check, so callers can tell null apart from blank input.
            if (tagId == null)
            {
                throw new ArgumentNullException("tagId");
            }

            // Empty or whitespace identifiers would produce a route ending in "admin/tags/" that
            // does not name a tag, so they are rejected here.
            if (tagId.IsNullOrWhiteSpace())
            {
                throw new ArgumentException("tagId must not be empty or whitespace.");
            }

            // The tagId value fills the "{tagId}" placeholder in the route; the anonymous object's
            // property name must match the placeholder name.
            var request = CreateRequest<DeleteTagReponse>(
                "admin/tags/{tagId}",
                new
                {
                    tagId = tagId
                })
                .WithDeleteMethod();
            // A 400 response fills BadRequest, a 404 sets NotFound, and a 204 sets NoContent on
            // the returned response.
            return await request.GetResponseAsync();
        }

        /// <summary>
        /// Resolves flags associated a single tag.
        /// </summary>
        /// <param name="tagId">Specifies the tag identifier.</param>
        public async Task<ResolveFlagsResponse> ResolveFlagsForTagAsync(string tagId)
        {
            // Same argument rules as DeleteTagAsync: null throws ArgumentNullException, and empty
            // or whitespace throws ArgumentException.
            if (tagId == null)
            {
                throw new ArgumentNullException("tagId");
            }

            if (tagId.IsNullOrWhiteSpace())
            {
                throw new ArgumentException("tagId must not be empty or whitespace.");
            }

            // Resolving flags is sent as a PUT to the tag's "resolve" sub-route and does not
            // delete the tag.
            var request = CreateRequest<ResolveFlagsResponse>(
                "admin/tags/{tagId}/resolve",
                new
                {
                    tagId = tagId
                })
                .WithPutMethod();
            return await request.GetResponseAsync();
        }

        /// <summary>
        /// Gets flagged tags along with their number of flags.
        /// </summary>
        /// <param name="offset">The index of the first flagged tag to obtain.</param>
        /// <param name="limit">The maxmimum number of flagged tags to obtain.</param>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2234:PassSystemUriObjectsInsteadOfStrings",
            Justification = "The baseUri will not change.")]
        public async Task<FlaggedTagsResponse> GetFlaggedTagsAsync(int offset, int limit)
        {
            // Zero is allowed for both values; only negatives are rejected before any request is
            // sent.
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset", "offset must be greater than or equal to zero.");
            }

            if (limit < 0)
            {
                throw new ArgumentOutOfRangeException("limit", "limit must be greater than or equal to zero.");
            }

            // Neither name appears as a route placeholder, so offset and limit go out as query
            // values. A limit of zero is passed through unchanged.
            var request = CreateRequest<FlaggedTagsResponse>(
                "admin/tags/flagged",
                new
                {
                    offset = offset,
                    limit = limit
                });
            return await request.GetResponseAsync();
        }

        /// <summary>
        /// Places a user in "read-only" mode.
        /// </summary>
        /// <param name="userId">Specifies the user identifier.</param>
        public async Task<RestrictUserResponse> RestrictUser(int userId)
        {
            // Zero and negative identifiers are rejected locally, so the service only sees
            // positive user IDs.
            if (userId <= 0)
            {
                throw new ArgumentOutOfRangeException("userId", "userId must be greater than zero.");
            }

            // Restrict and unrestrict share the "admin/restrict" route; only the HTTP method
            // differs (POST here, DELETE in UnrestrictUser).
            var request = CreateRequest<RestrictUserResponse>("admin/restrict")
                .WithPostMethod()
                .WithJsonContent(new UserIdDto()
                {
                    UserId = userId
                });
            return await request.GetResponseAsync();
        }

        /// <summary>
        /// Removes "read-only" mode from a user.
        /// </summary>
        /// <param name="userId">Specifies the user identifier.</param>
        public async Task<RestrictUserResponse> UnrestrictUser(int userId)
        {
            if (userId <= 0)
            {
                throw new ArgumentOutOfRangeException("userId", "userId must be greater than zero.");
            }

            // DELETE still carries a JSON body with the user ID, so the service must read the body
            // on DELETE requests.
            var request = CreateRequest<RestrictUserResponse>("admin/restrict")
                .WithDeleteMethod()
                .WithJsonContent(new UserIdDto()
                {
                    UserId = userId
                });
            return await request.GetResponseAsync();
        }
    }
}
