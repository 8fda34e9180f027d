/*
 * Builds and sends account-service HTTP calls for user phone numbers, user roles, admin user
 * lookups and updates, and affiliations, as part of the partial AccountServicesClient. Most
 * operations are split in two layers. A private Do* method only assembles an AutoWebServiceRequest
 * through CreateRequest, passing an HTTP verb, a route template and an object array of alternating
 * parameter names and values. Two public wrappers send that request, one through GetResponse and
 * one through GetResponseAsync with a cancellation token. Because both wrappers call the same
 * builder, a change to a route, verb or parameter list made in the Do* method reaches the sync and
 * async forms together. Phone-number creates and updates, the admin user update and affiliation
 * acceptance attach a JSON body after the request is created, while reads, deletes and role grants
 * carry only named values.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.AccountServices.V1.Client.Dtos.Affiliations;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;
using Lorvinix.AccountServices.V1.Client.Dtos.UserPhoneNumbers;

namespace Lorvinix.AccountServices.V1.Client
{
    public sealed partial class AccountServicesClient
    {
        #region UserPhoneNumbers
        /// <summary>
        /// Builds the admin listing of one user's phone numbers. Of the four pairs in the array,
        /// only userId has a placeholder in the route; offset, limit and the optional phoneNumber
        /// filter are named values outside it. The nullable arguments default to null and go into
        /// the array as they are, so a caller passing only userId still hands CreateRequest all
        /// four names.
        /// </summary>
        private AutoWebServiceRequest<GetUserPhoneNumbersResponse> DoGetUserPhoneNumbersAsAdmin(int userId, string phoneNumber = null, int? offset = null, int? limit = null)
        {
            // The array is laid out as name, value, name, value, with each string naming the value
            // right after it, and names that match route placeholders such as {userId} use the
            // same spelling as the placeholder.
            return CreateRequest<GetUserPhoneNumbersResponse>(HttpMethod.Get, "admin/users/{userId}/phoneNumbers",
                new object[] 
                {
                    "userId", userId,
                    "offset", offset,
                    "limit", limit,
                    "phoneNumber", phoneNumber
                });
        }

        /// <summary>
        /// Blocking form: builds a new request for this call alone and returns whatever GetResponse
        /// yields for it, so no request object is shared between calls.
        /// </summary>
        public CreateUserPhoneNumberResponse CreateUserPhoneNumber(int userId, UserPhoneNumberDto userPhoneNumberDto)
        {
            return DoCreateUserPhoneNumber(userId, userPhoneNumberDto).GetResponse();
        }

        /// <summary>
        /// Async form of the same operation; an omitted token is default(CancellationToken), which
        /// never signals, so such calls cannot be cancelled through it.
        /// </summary>
        public Task<CreateUserPhoneNumberResponse> CreateUserPhoneNumberAsync(int userId, UserPhoneNumberDto userPhoneNumberDto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoCreateUserPhoneNumber(userId, userPhoneNumberDto).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// Posts to the non-admin route: userId fills {userId}, and the DTO becomes the body
        /// through WithJsonContent with m_jsonOutputSettings. The other DTO bodies in this file use
        /// the same settings, except the affiliation acceptance further down.
        /// </summary>
        private AutoWebServiceRequest<CreateUserPhoneNumberResponse> DoCreateUserPhoneNumber(int userId, UserPhoneNumberDto userPhoneNumberDto)
        {
            return CreateRequest<CreateUserPhoneNumberResponse>(HttpMethod.Post, "users/{userId}/phoneNumbers",
                new object[] {
                    "userId", userId
                })
                .WithJsonContent(userPhoneNumberDto, m_jsonOutputSettings);
        }

        /// <summary>
        /// Admin counterpart of CreateUserPhoneNumber with the same arguments and response type;
        /// only the route the builder picks differs.
        /// </summary>
        public CreateUserPhoneNumberResponse CreateUserPhoneNumberAsAdmin(int userId, UserPhoneNumberDto userPhoneNumberDto)
        {
            return DoCreateUserPhoneNumberAsAdmin(userId, userPhoneNumberDto).GetResponse();
        }

        public Task<CreateUserPhoneNumberResponse> CreateUserPhoneNumberAsAdminAsync(int userId, UserPhoneNumberDto userPhoneNumberDto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoCreateUserPhoneNumberAsAdmin(userId, userPhoneNumberDto).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// Differs from DoCreateUserPhoneNumber only by the admin/ prefix on the route, so a change
        /// to how the DTO body is attached has to be made in both builders.
        /// </summary>
        private AutoWebServiceRequest<CreateUserPhoneNumberResponse> DoCreateUserPhoneNumberAsAdmin(int userId, UserPhoneNumberDto userPhoneNumberDto)
        {
            return CreateRequest<CreateUserPhoneNumberResponse>(HttpMethod.Post, "admin/users/{userId}/phoneNumbers",
                new object[] {
                    "userId", userId
                })
                .WithJsonContent(userPhoneNumberDto, m_jsonOutputSettings);
        }

        /// <summary>
        /// Replaces one phone number of a user; phoneNumberId selects the entry and
        /// userPhoneNumberDto supplies its new content.
        /// </summary>
        public UpdateUserPhoneNumberResponse UpdateUserPhoneNumber(int userId, int phoneNumberId, UserPhoneNumberDto userPhoneNumberDto)
        {
            return DoUpdateUserPhoneNumber(userId, phoneNumberId, userPhoneNumberDto).GetResponse();
        }

        public Task<UpdateUserPhoneNumberResponse> UpdateUserPhoneNumberAsync(int userId, int phoneNumberId, UserPhoneNumberDto userPhoneNumberDto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoUpdateUserPhoneNumber(userId, phoneNumberId, userPhoneNumberDto).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// PUT with two placeholders in the route; the array supplies both userId and
        /// phoneNumberId, and the DTO goes into the body the same way as in the create builder.
        /// </summary>
        private AutoWebServiceRequest<UpdateUserPhoneNumberResponse> DoUpdateUserPhoneNumber(int userId, int phoneNumberId, UserPhoneNumberDto userPhoneNumberDto)
        {
            return CreateRequest<UpdateUserPhoneNumberResponse>(HttpMethod.Put, "users/{userId}/phoneNumbers/{phoneNumberId}",
                new object[] {
                    "userId", userId,
                    "phoneNumberId", phoneNumberId
                })
                .WithJsonContent(userPhoneNumberDto, m_jsonOutputSettings);
        }

        /// <summary>
        /// Admin form of the update, with identical arguments; the two forms return the same
        /// UpdateUserPhoneNumberResponse type.
        /// </summary>
        public UpdateUserPhoneNumberResponse UpdateUserPhoneNumberAsAdmin(int userId, int phoneNumberId, UserPhoneNumberDto userPhoneNumberDto)
        {
            return DoUpdateUserPhoneNumberAsAdmin(userId, phoneNumberId, userPhoneNumberDto).GetResponse();
        }

        public Task<UpdateUserPhoneNumberResponse> UpdateUserPhoneNumberAsAdminAsync(int userId, int phoneNumberId, UserPhoneNumberDto userPhoneNumberDto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoUpdateUserPhoneNumberAsAdmin(userId, phoneNumberId, userPhoneNumberDto).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// Same pairs and body as DoUpdateUserPhoneNumber, with the route under admin/.
        /// </summary>
        private AutoWebServiceRequest<UpdateUserPhoneNumberResponse> DoUpdateUserPhoneNumberAsAdmin(int userId, int phoneNumberId, UserPhoneNumberDto userPhoneNumberDto)
        {
            return CreateRequest<UpdateUserPhoneNumberResponse>(HttpMethod.Put, "admin/users/{userId}/phoneNumbers/{phoneNumberId}",
                new object[] {
                    "userId", userId,
                    "phoneNumberId", phoneNumberId
                })
                .WithJsonContent(userPhoneNumberDto, m_jsonOutputSettings);
        }

        /// <summary>
        /// Removes one phone number; the result type is DeleteUserPhoneNumberResponse for both this
        /// and the admin form.
        /// </summary>
        public DeleteUserPhoneNumberResponse DeleteUserPhoneNumber(int userId, int phoneNumberId)
        {
            return DoDeleteUserPhoneNumber(userId, phoneNumberId).GetResponse();
        }

        public Task<DeleteUserPhoneNumberResponse> DeleteUserPhoneNumberAsync(int userId, int phoneNumberId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoDeleteUserPhoneNumber(userId, phoneNumberId).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// Deletes carry no body; the two ids that fill the route placeholders are the only values
        /// passed.
        /// </summary>
        private AutoWebServiceRequest<DeleteUserPhoneNumberResponse> DoDeleteUserPhoneNumber(int userId, int phoneNumberId)
        {
            return CreateRequest<DeleteUserPhoneNumberResponse>(HttpMethod.Delete, "users/{userId}/phoneNumbers/{phoneNumberId}",
                new object[] {
                    "userId", userId,
                    "phoneNumberId", phoneNumberId
                });
        }

        /// <summary>
        /// Admin delete; callers choose between this and DeleteUserPhoneNumber only by which route
        /// prefix they need.
        /// </summary>
        public DeleteUserPhoneNumberResponse DeleteUserPhoneNumberAsAdmin(int userId, int phoneNumberId)
        {
            return DoDeleteUserPhoneNumberAsAdmin(userId, phoneNumberId).GetResponse();
        }

        public Task<DeleteUserPhoneNumberResponse> DeleteUserPhoneNumberAsAdminAsync(int userId, int phoneNumberId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoDeleteUserPhoneNumberAsAdmin(userId, phoneNumberId).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// Mirror of DoDeleteUserPhoneNumber with the admin/ prefix; both ids are still required as
        /// plain ints.
        /// </summary>
        private AutoWebServiceRequest<DeleteUserPhoneNumberResponse> DoDeleteUserPhoneNumberAsAdmin(int userId, int phoneNumberId)
        {
            return CreateRequest<DeleteUserPhoneNumberResponse>(HttpMethod.Delete, "admin/users/{userId}/phoneNumbers/{phoneNumberId}",
                new object[] {
                    "userId", userId,
                    "phoneNumberId", phoneNumberId
                });
        }
        #endregion

        #region Roles
        /// <summary>
        /// Lists a user's roles through the non-admin route with optional paging. Example:
        /// GetRoles(42, 20, 10) builds a GET to users/{userId}/roles with userId 42, offset 20 and
        /// limit 10.
        /// </summary>
        public GetRolesResponse GetRoles(int userId, int? offset = null, int? limit = null)
        {
            return DoGetRoles(userId, offset, limit).GetResponse();
        }

        public Task<GetRolesResponse> GetRolesAsync(int userId, int? offset = null, int? limit = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetRoles(userId, offset, limit).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// userId fills the route; offset and limit are named values outside it and stay null when
        /// the caller omits them.
        /// </summary>
        private AutoWebServiceRequest<GetRolesResponse> DoGetRoles(int userId, int? offset = null, int? limit = null)
        {
            return CreateRequest<GetRolesResponse>(HttpMethod.Get, "users/{userId}/roles",
                new object[]
                {
                    "userId", userId,
                    "offset", offset,
                    "limit", limit
                });
        }

        /// <summary>
        /// Reads one role assignment of a user, addressed by both ids in the route.
        /// </summary>
        public GetUserRoleForUserAsAdminResponse GetUserRoleForUserAsAdmin(int userId, int roleId)
        {
            return DoGetUserRoleForUserAsAdmin(userId, roleId).GetResponse();
        }

        public Task<GetUserRoleForUserAsAdminResponse> GetUserRoleForUserAsAdminAsync(int userId, int roleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetUserRoleForUserAsAdmin(userId, roleId).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// Here roleId is a route segment, unlike the role grant builder below, where roleId is a
        /// named value beside the route.
        /// </summary>
        private AutoWebServiceRequest<GetUserRoleForUserAsAdminResponse> DoGetUserRoleForUserAsAdmin(int userId, int roleId)
        {
            return CreateRequest<GetUserRoleForUserAsAdminResponse>(HttpMethod.Get, "admin/users/{userId}/roles/{roleId}",
                new object[]
                {
                    "userId", userId,
                    "roleId", roleId
                });
        }

        /// <summary>
        /// Lists roles without reference to a user, paged by the optional offset and limit.
        /// </summary>
        public GetRolesAsAdminResponse GetRolesAsAdmin(int? offset = null, int? limit = null)
        {
            return DoGetRolesAsAdmin(offset, limit).GetResponse();
        }

        public Task<GetRolesAsAdminResponse> GetRolesAsAdminAsync(int? offset = null, int? limit = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetRolesAsAdmin(offset, limit).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// The template admin/users/roles has no placeholder, so the array carries only the paging
        /// values.
        /// </summary>
        private AutoWebServiceRequest<GetRolesAsAdminResponse> DoGetRolesAsAdmin(int? offset = null, int? limit = null)
        {
            return CreateRequest<GetRolesAsAdminResponse>(HttpMethod.Get, "admin/users/roles",
                new object[]
                {
                    "offset", offset,
                    "limit", limit
                });
        }

        /// <summary>
        /// Admin per-user role list; same arguments as GetRoles but a different route and response
        /// type.
        /// </summary>
        public GetRolesForUserAsAdminResponse GetRolesForUserAsAdmin(int userId, int? offset = null, int? limit = null)
        {
            return DoGetRolesForUserAsAdmin(userId, offset, limit).GetResponse();
        }

        public Task<GetRolesForUserAsAdminResponse> GetRolesForUserAsAdminAsync(int userId, int? offset = null, int? limit = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetRolesForUserAsAdmin(userId, offset, limit).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// Shaped like DoGetRoles, with the admin/ prefix and GetRolesForUserAsAdminResponse as the
        /// result.
        /// </summary>
        private AutoWebServiceRequest<GetRolesForUserAsAdminResponse> DoGetRolesForUserAsAdmin(int userId, int? offset = null, int? limit = null)
        {
            return CreateRequest<GetRolesForUserAsAdminResponse>(HttpMethod.Get, "admin/users/{userId}/roles",
                new object[]
                {
                    "userId", userId,
                    "offset", offset,
                    "limit", limit
                });
        }

        /// <summary>
        /// Grants a role to a user; all three ids are plain ints, so each call always supplies a
        /// value for each.
        /// </summary>
        public CreateRoleForUserAsAdminResponse CreateRoleForUserAsAdmin(int userId, int roleId, int createdByUserId)
        {
            return DoCreateRoleForUserAsAdmin(userId, roleId, createdByUserId).GetResponse();
        }

        public Task<CreateRoleForUserAsAdminResponse> CreateRoleForUserAsAdminAsync(int userId, int roleId, int createdByUserId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoCreateRoleForUserAsAdmin(userId, roleId, createdByUserId).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// POST with no JSON body: only userId has a placeholder in admin/users/{userId}/roles,
        /// while roleId and createdByUserId travel as named values beside the route.
        /// </summary>
        private AutoWebServiceRequest<CreateRoleForUserAsAdminResponse> DoCreateRoleForUserAsAdmin(int userId, int roleId, int createdByUserId)
        {
            return CreateRequest<CreateRoleForUserAsAdminResponse>(HttpMethod.Post, "admin/users/{userId}/roles",
                new object[]
                {
                    "userId", userId,
                    "roleId", roleId,
                    "createdByUserId", createdByUserId
                });
        }

        /// <summary>
        /// Revokes a role from a user, with deletedByUserId supplied alongside the two ids.
        /// </summary>
        public DeleteRoleForUserAsAdminResponse DeleteRoleForUserAsAdmin(int userId, int roleId, int deletedByUserId)
        {
            return DoDeleteRoleForUserAsAdmin(userId, roleId, deletedByUserId).GetResponse();
        }

        public Task<DeleteRoleForUserAsAdminResponse> DeleteRoleForUserAsAdminAsync(int userId, int roleId, int deletedByUserId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoDeleteRoleForUserAsAdmin(userId, roleId, deletedByUserId).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// roleId is in the route here, so deletedByUserId is the only named value outside it, and
        /// no body is attached.
        /// </summary>
        private AutoWebServiceRequest<DeleteRoleForUserAsAdminResponse> DoDeleteRoleForUserAsAdmin(int userId, int roleId, int deletedByUserId)
        {
            return CreateRequest<DeleteRoleForUserAsAdminResponse>(HttpMethod.Delete, "admin/users/{userId}/roles/{roleId}",
                new object[]
                {
                    "userId", userId,
                    "roleId", roleId,
                    "deletedByUserId", deletedByUserId
                });
        }
        #endregion



        #region Users
        /// <summary>
        /// Looks up a single user by email through the admin route.
        /// </summary>
        public GetUserByEmailAsAdminResponse GetUserByEmailAsAdmin(string email)
        {
            return DoGetUserByEmailAsAdmin(email).GetResponse();
        }

        public Task<GetUserByEmailAsAdminResponse> GetUserByEmailAsAdminAsync(string email,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetUserByEmailAsAdmin(email).GetResponseAsync(cancellationToken);
        }

        /// <summary>
        /// One of several builders that GET the same admin/users route; they differ only in the
        /// names they send (email here, then ids, partialEmails, partialNames, q and roleId below),
        /// so those parameter names are what distinguish these lookups.
        /// </summary>
        private AutoWebServiceRequest<GetUserByEmailAsAdminResponse> DoGetUserByEmailAsAdmin(string email)
        {
            return CreateRequest<GetUserByEmailAsAdminResponse>(HttpMethod.Get, "admin/users",
                new object[]
                {
                    "email", email
                });
        }
        #endregion

        #region Users
        /// <summary>
        /// Fetches several users at once; userIdForRelationship is optional and stays null unless
        /// given.
        /// </summary>
        public GetUsersAsAdminResponse GetUsersByIdsAsAdmin(IEnumerable<int> ids, int? userIdForRelationship = null)
        {
            return DoGetUsersByIdsAsAdmin(ids, userIdForRelationship).GetResponse();
        }

        public Task<GetUsersAsAdminResponse> GetUsersByIdsAsAdminAsync(IEnumerable<int> ids, int? userIdForRelationship = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetUsersByIdsAsAdmin(ids, userIdForRelationship).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<GetUsersAsAdminResponse> DoGetUsersByIdsAsAdmin(IEnumerable<int> ids, int? userIdForRelationship = null)
        {
            // CreateArrayParameterString turns the whole id sequence into one value, so ids goes
            // into the array as a single pair rather than one pair per id.
            var idListAsString = CreateArrayParameterString(ids);
            return CreateRequest<GetUsersAsAdminResponse>(HttpMethod.Get, "admin/users",
                new object[]
                {
                    "ids", idListAsString,
                    "userIdForRelationship", userIdForRelationship
                });
        }

        /// <summary>
        /// offset here is a plain int that defaults to 0, unlike the nullable offsets elsewhere, so
        /// these partial-match lookups and the search below always put a numeric offset in the
        /// array, while limit may still be null.
        /// </summary>
        public GetUsersAsAdminResponse GetUsersByPartialEmailAsAdmin(IEnumerable<string> partialEmails, int offset = 0 , int? limit = null)
        {
            return DoGetUsersByPartialEmailAsAdmin(partialEmails, offset, limit).GetResponse();
        }

        public Task<GetUsersAsAdminResponse> GetUsersByPartialEmailAsAdminAsync(IEnumerable<string> partialEmails, int offset = 0, int? limit = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetUsersByPartialEmailAsAdmin(partialEmails, offset, limit).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<GetUsersAsAdminResponse> DoGetUsersByPartialEmailAsAdmin(IEnumerable<string> partialEmails, int offset = 0, int? limit = null)
        {
            // The partial emails are combined into one value by CreateArrayParameterString before
            // pairing, the same way ids are in DoGetUsersByIdsAsAdmin.
            var partialEmailsAsString = CreateArrayParameterString(partialEmails);
            return CreateRequest<GetUsersAsAdminResponse>(HttpMethod.Get, "admin/users",
                new object[]
                {
                    "partialEmails", partialEmailsAsString,
                    "offset", offset,
                    "limit", limit
                });
        }

        /// <summary>
        /// Partial-name lookup; its paging and return type match the partial-email lookup.
        /// </summary>
        public GetUsersAsAdminResponse GetUsersByPartialNameAsAdmin(IEnumerable<string> partialNames, int offset = 0, int? limit = null)
        {
            return DoGetUsersByPartialNameAsAdmin(partialNames, offset, limit).GetResponse();
        }

        public Task<GetUsersAsAdminResponse> GetUsersByPartialNameAsAdminAsync(IEnumerable<string> partialNames, int offset = 0, int? limit = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetUsersByPartialNameAsAdmin(partialNames, offset, limit).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<GetUsersAsAdminResponse> DoGetUsersByPartialNameAsAdmin(IEnumerable<string> partialNames, int offset = 0, int? limit = null)
        {
            // Same single-value combining of the sequence as the other list-based lookups, sent
            // under the name partialNames.
            var partialNamesAsString = CreateArrayParameterString(partialNames);
            return CreateRequest<GetUsersAsAdminResponse>(HttpMethod.Get, "admin/users",
                new object[]
                {
                    "partialNames", partialNamesAsString,
                    "offset", offset,
                    "limit", limit
                });
        }

        /// <summary>
        /// Free-text admin search. Example: SearchUsersAsAdmin("ann", 0, 25) builds a GET to
        /// admin/users with q "ann", offset 0 and limit 25.
        /// </summary>
        public SearchUsersAsAdminResponse SearchUsersAsAdmin(string query, int offset = 0, int? limit = null)
        {
            return DoSearchUsersAsAdmin(query, offset, limit).GetResponse();
        }

        public Task<SearchUsersAsAdminResponse> SearchUsersAsAdminAsync(string query, int offset = 0, int? limit = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoSearchUsersAsAdmin(query, offset, limit).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<SearchUsersAsAdminResponse> DoSearchUsersAsAdmin(string query, int offset = 0, int? limit = null)
        {
            // The query travels under the short name q, which is what sets this request apart from
            // the other admin/users GETs.
            return CreateRequest<SearchUsersAsAdminResponse>(HttpMethod.Get, "admin/users",
                new object[]
                {
                    "q", query,
                    "offset", offset,
                    "limit", limit
                });
        }

        /// <summary>
        /// Lists users holding a role; offset and limit are nullable here, unlike in the
        /// partial-match lookups.
        /// </summary>
        public GetUsersAsAdminResponse GetUsersByRoleIdAsAdmin(int roleId, int? offset = null, int? limit = null)
        {
            return DoGetUsersByRoleIdAsAdmin(roleId, offset, limit).GetResponse();
        }

        public Task<GetUsersAsAdminResponse> GetUsersByRoleIdAsAdminAsync(int roleId, int? offset = null, int? limit = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetUsersByRoleIdAsAdmin(roleId, offset, limit).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<GetUsersAsAdminResponse> DoGetUsersByRoleIdAsAdmin(int roleId, int? offset = null, int? limit = null)
        {
            // roleId is a named value on admin/users, not a route segment as in the role builders
            // above.
            return CreateRequest<GetUsersAsAdminResponse>(HttpMethod.Get, "admin/users",
                new object[]
                {
                    "roleId", roleId,
                    "offset", offset,
                    "limit", limit
                });
        }

        /// <summary>
        /// Looks up a user by a token string, through the admin route.
        /// </summary>
        public GetUserByTokenAsAdminResponse GetUserByTokenAsAdmin(string token)
        {
            return DoGetUserByTokenAsAdmin(token).GetResponse();
        }

        public Task<GetUserByTokenAsAdminResponse> GetUserByTokenAsAdminAsync(string token,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetUserByTokenAsAdmin(token).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<GetUserByTokenAsAdminResponse> DoGetUserByTokenAsAdmin(string token)
        {
            // The token fills the single segment after admin/users, the same position userId takes
            // in the by-id lookup below.
            return CreateRequest<GetUserByTokenAsAdminResponse>(HttpMethod.Get, "admin/users/{token}",
                new object[]
                {
                    "token", token
                });
        }

        /// <summary>
        /// Fetches one user by id; userIdForRelationship is optional and stays null when omitted.
        /// </summary>
        public GetUserByIdAsAdminResponse GetUserByIdAsAdmin(int userId, int? userIdForRelationship = null)
        {
            return DoGetUserByIdAsAdmin(userId, userIdForRelationship).GetResponse();
        }

        public Task<GetUserByIdAsAdminResponse> GetUserByIdAsAdminAsync(int userId, int? userIdForRelationship = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoGetUserByIdAsAdmin(userId, userIdForRelationship).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<GetUserByIdAsAdminResponse> DoGetUserByIdAsAdmin(int userId, int? userIdForRelationship = null)
        {
            // userId fills the route segment, and userIdForRelationship is passed as a named value
            // even when it is null.
            return CreateRequest<GetUserByIdAsAdminResponse>(HttpMethod.Get, "admin/users/{userId}",
                new object[]
                {
                    "userId", userId,
                    "userIdForRelationship", userIdForRelationship
                });
        }

        /// <summary>
        /// Replaces a user's data as admin with the contents of userDto.
        /// </summary>
        public UpdateUserAsAdminResponse UpdateUserAsAdmin(int userId, UserDto userDto)
        {
            return DoUpdateUserAsAdmin(userId, userDto).GetResponse();
        }

        public Task<UpdateUserAsAdminResponse> UpdateUserAsAdminAsync(int userId, UserDto userDto,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoUpdateUserAsAdmin(userId, userDto).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<UpdateUserAsAdminResponse> DoUpdateUserAsAdmin(int userId, UserDto userDto)
        {
            // One of two builders in this file that add m_storefront: it is named storefront
            // beside userId although the route has no {storefront} placeholder, and the UserDto
            // body uses m_jsonOutputSettings.
            return CreateRequest<UpdateUserAsAdminResponse>(HttpMethod.Put, "admin/users/{userId}",
                new object[]
                {
                    "userId", userId,
                    "storefront", m_storefront
                })
                .WithJsonContent(userDto, m_jsonOutputSettings);
        }
        #endregion

        #region Affiliations
        /// <summary>
        /// Accepts a collection of affiliations in one call and returns a single
        /// AcceptAffiliationResponse.
        /// </summary>
        public AcceptAffiliationResponse AcceptAffiliations(CreateAffiliationCollectionDto affiliations)
        {
            return DoAcceptAffiliations(affiliations).GetResponse();
        }

        public Task<AcceptAffiliationResponse> AcceptAffiliationsAsync(CreateAffiliationCollectionDto affiliations,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoAcceptAffiliations(affiliations).GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<AcceptAffiliationResponse> DoAcceptAffiliations(CreateAffiliationCollectionDto affiliations)
        {
            // The route is fixed with no placeholders, and the only named value is m_storefront.
            // WithJsonContent is given the DTO alone, without the m_jsonOutputSettings argument
            // the other bodies in this file receive.
            return CreateRequest<AcceptAffiliationResponse>(HttpMethod.Post, "affiliations/accept",
                new object[]
                {
                    "storefront", m_storefront
                })
                .WithJsonContent(affiliations);

        }

        /// <param name="sourceGroupId">Id of the source group of the affiliation</param>
        /// <param name="destinationAccountId">Id of the destination account of the affiliation</param>
        /// <param name="affiliationKind">The kind of affiliation</param>
        /// <returns>CreateAffiliationResponse</returns>
        public CreateAffiliationResponse CreateGroupAffiliation(int sourceGroupId, int destinationAccountId, string affiliationKind)
        {
            // Delegates request building to DoCreateGroupAffiliation with the group id, account id
            // and kind string in that order, then returns GetResponse's result as the other
            // blocking wrappers do.
            return DoCreateGroupAffiliation(sourceGroupId, destinationAccountId, affiliationKind).GetResponse();
        }

        /// <param name="sourceGroupId">Id of the source group of the affiliation</param>
        /// <param name="destinationAccountId">Id of the destination account of the affiliation</param>
        /// <param name="affiliationKind">The kind of affiliation</param>
        /// <returns>Task&lt;CreateAffiliationResponse&gt;</returns>
        public Task<CreateAffiliationResponse> CreateGroupAffiliationAsync(int sourceGroupId, int destinationAccountId, string affiliationKind,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Uses the same builder and argument order as the blocking form, so both send the same
            // request; only the way the response is awaited differs.
            return DoCreateGroupAffiliation(sourceGroupId, destinationAccountId, affiliationKind).GetResponseAsync(cancellationToken);
        }
        #endregion

    }
}
