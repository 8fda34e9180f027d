/*
 * Wraps the account service's HTTP routes for event requests, user addresses, phone numbers,
 * roles, user lookups and affiliations, one method per route, inside the partial
 * AccountServicesClient class. Every method takes the same path: CreateRequest<T> receives a route
 * template and an anonymous object whose members fill the template's {placeholders}. Optional
 * builder calls then set the verb and a JSON body, and GetResponse returns the typed result as is.
 * Most user routes have an AsAdmin twin that differs only by the "admin/" prefix. The methods
 * share m_jsonOutputSettings for bodies and m_storefront for two calls; these are instance fields
 * set elsewhere in the class.
 */
using System.Collections.Generic;
using AccountServices.Models;
using AccountServices.Models.Affiliations;
using AccountServices.Models.UserAddresses;
using AccountServices.Models.UserPhoneNumbers;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using AccountServices.Models.Users;

namespace AccountServices.Client
{
#pragma warning disable 1591  // Disable "Missing XML comment for publicly visible type or member"

    public partial class AccountServicesClient
    {
        /// <summary>
        /// Removes a request belonging to an event through the admin route; both ids are path
        /// placeholders, and no body is attached.
        /// </summary>
        public DeleteRequestAsAdminResponse DeleteRequestForEventAsAdmin(int eventId, int requestId)
        {
            // The anonymous object's member names must match the {eventId} and {requestId}
            // placeholders exactly, because the template is filled by name; a renamed member would
            // leave its placeholder unfilled.
            var request = CreateRequest<DeleteRequestAsAdminResponse>(
                "admin/events/{eventId}/requests/{requestId}",
                new { eventId = eventId, requestId = requestId }).WithDeleteMethod();
            // Every method in this file returns the GetResponse result directly, so any error
            // status or exception handling lives in the request type, not here.
            return request.GetResponse();
        }
        /// <summary>
        /// Reads one address of one user with the default verb, since no With...Method call is
        /// made; this is the non-admin form of GetUserAddressAsAdmin.
        /// </summary>
        public GetUserAddressResponse GetUserAddress(int userId, int addressId)
        {
            var request = CreateRequest<GetUserAddressResponse>("users/{userId}/addresses/{addressId}",
                new {userId = userId, addressId = addressId});
            return request.GetResponse();
        }
        /// <summary>
        /// Same request shape and response type as GetUserAddress; only the "admin/" prefix
        /// differs, so the two must be changed together if the route changes.
        /// </summary>
        public GetUserAddressResponse GetUserAddressAsAdmin(int userId, int addressId)
        {
            var request = CreateRequest<GetUserAddressResponse>("admin/users/{userId}/addresses/{addressId}",
                new { userId = userId, addressId = addressId });
            return request.GetResponse();
        }
        /// <summary>
        /// Uses the literal segment "default" where GetUserAddress puts {addressId}, so the
        /// service, not the caller, picks which address is returned.
        /// </summary>
        public GetUserAddressResponse GetDefaultUserAddress(int userId)
        {
            var request = CreateRequest<GetUserAddressResponse>("users/{userId}/addresses/default",
                new { userId = userId});
            return request.GetResponse();
        }
        /// <summary>
        /// offset and limit have no placeholder in the template, so they travel with the request
        /// outside the path; when left null they are handed to CreateRequest as null, and paging is
        /// left to the service.
        /// </summary>
        public GetUserAddressesResponse GetUserAddresses(int userId, int? offset = null, int? limit = null)
        {
            var request = CreateRequest<GetUserAddressesResponse>("users/{userId}/addresses",
                new { userId = userId, offset = offset, limit = limit });
            return request.GetResponse();
        }
        public GetUserAddressesResponse GetUserAddressesAsAdmin(int userId, int? offset = null, int? limit = null)
        {
            var request = CreateRequest<GetUserAddressesResponse>("admin/users/{userId}/addresses",
                new { userId = userId, offset = offset, limit = limit });
            return request.GetResponse();
        }
        /// <summary>
        /// Creates an address with POST; userId fills the path, while the DTO goes in the body,
        /// serialized with the shared m_jsonOutputSettings.
        /// </summary>
        public CreateUserAddressResponse CreateUserAddress(int userId, UserAddressDto userAddressDto)
        {
            // WithPostMethod and WithJsonContent are chained onto the request that CreateRequest
            // returns, so the verb and body are set before GetResponse is called.
            var request = CreateRequest<CreateUserAddressResponse>("users/{userId}/addresses",
                new {userId = userId}).WithPostMethod().WithJsonContent(userAddressDto, m_jsonOutputSettings);
            return request.GetResponse();
        }
        public CreateUserAddressResponse CreateUserAddressAsAdmin(int userId, UserAddressDto userAddressDto)
        {
            var request = CreateRequest<CreateUserAddressResponse>("admin/users/{userId}/addresses",
                new {userId = userId}).WithPostMethod().WithJsonContent(userAddressDto, m_jsonOutputSettings);
            return request.GetResponse();
        }
        /// <summary>
        /// Replaces an existing address with PUT; both ids identify it in the path, and the full
        /// DTO is the body, so fields the caller leaves unset are still sent.
        /// </summary>
        public UpdateUserAddressResponse UpdateUserAddress(int userId, int addressId, UserAddressDto userAddressDto)
        {
            var request =
                CreateRequest<UpdateUserAddressResponse>("users/{userId}/addresses/{addressId}",
                                                         new {userId = userId, addressId = addressId}).WithPutMethod
                                                                                                       ().WithJsonContent(
                                                                                                           userAddressDto,
                                                                                                           m_jsonOutputSettings);
            return request.GetResponse();
        }

        public UpdateUserAddressResponse UpdateUserAddressAsAdmin(int userId, int addressId, UserAddressDto userAddressDto)
        {
            var request =
                CreateRequest<UpdateUserAddressResponse>("admin/users/{userId}/addresses/{addressId}",
                                                         new {userId = userId, addressId = addressId}).WithPutMethod
                                                         ().WithJsonContent(
                                                             userAddressDto,
                                                             m_jsonOutputSettings);
            return request.GetResponse();
        }
        /// <summary>
        /// Deletes an address with DELETE and no body; the ids in the path are the only input.
        /// </summary>
        public DeleteUserAddressResponse DeleteUserAddress(int userId, int addressId)
        {
            var request = CreateRequest<DeleteUserAddressResponse>("users/{userId}/addresses/{addressId}",
                                                                   new {userId = userId, addressId = addressId}).
                WithDeleteMethod();
            return request.GetResponse();
        }
        public DeleteUserAddressResponse DeleteUserAddressAsAdmin(int userId, int addressId)
        {
            var request = CreateRequest<DeleteUserAddressResponse>("admin/users/{userId}/addresses/{addressId}",
                                                                   new { userId = userId, addressId = addressId }).
                WithDeleteMethod();
            return request.GetResponse();
        }
        /// <summary>
        /// Phone numbers mirror the address methods one for one: get, list, create (POST), update
        /// (PUT) and delete, each with an admin twin.
        /// </summary>
        public GetUserPhoneNumberResponse GetUserPhoneNumber(int userId, int phoneNumberId)
        {
            var request = CreateRequest<GetUserPhoneNumberResponse>("users/{userId}/phoneNumbers/{phoneNumberId}",
                new {userId = userId, phoneNumberId = phoneNumberId});
            return request.GetResponse();
        }
        public GetUserPhoneNumberResponse GetUserPhoneNumberAsAdmin(int userId, int phoneNumberId)
        {
            var request = CreateRequest<GetUserPhoneNumberResponse>("admin/users/{userId}/phoneNumbers/{phoneNumberId}",
                new { userId = userId, phoneNumberId = phoneNumberId });
            return request.GetResponse();
        }
        /// <summary>
        /// phoneNumber is an optional filter with no placeholder, sent next to offset and limit;
        /// null means no filter value is supplied.
        /// </summary>
        public GetUserPhoneNumbersResponse GetUserPhoneNumbers(int userId, string phoneNumber = null, int? offset = null, int? limit = null)
        {
            var request = CreateRequest<GetUserPhoneNumbersResponse>("users/{userId}/phoneNumbers",
                new { userId = userId, offset = offset, limit = limit, phoneNumber = phoneNumber});
            return request.GetResponse();
        }
        public GetUserPhoneNumbersResponse GetUserPhoneNumbersAsAdmin(int userId, string phoneNumber = null, int? offset = null, int? limit = null)
        {
            var request = CreateRequest<GetUserPhoneNumbersResponse>("admin/users/{userId}/phoneNumbers",
                new { userId = userId, offset = offset, limit = limit, phoneNumber = phoneNumber});
            return request.GetResponse();
        }
        /// <summary>
        /// Like CreateUserAddress, the path holds only userId and the phone number DTO is the JSON
        /// body.
        /// </summary>
        public CreateUserPhoneNumberResponse CreateUserPhoneNumber(int userId, UserPhoneNumberDto userPhoneNumberDto)
        {
            var request = CreateRequest<CreateUserPhoneNumberResponse>("users/{userId}/phoneNumbers",
                new {userId = userId}).WithPostMethod().WithJsonContent(userPhoneNumberDto, m_jsonOutputSettings);
            return request.GetResponse();
        }
        public CreateUserPhoneNumberResponse CreateUserPhoneNumberAsAdmin(int userId, UserPhoneNumberDto userPhoneNumberDto)
        {
            var request = CreateRequest<CreateUserPhoneNumberResponse>("admin/users/{userId}/phoneNumbers",
                new { userId = userId }).WithPostMethod().WithJsonContent(userPhoneNumberDto, m_jsonOutputSettings);
            return request.GetResponse();
        }
        public UpdateUserPhoneNumberResponse UpdateUserPhoneNumber(int userId, int phoneNumberId, UserPhoneNumberDto userPhoneNumberDto)
        {
            var request =
                CreateRequest<UpdateUserPhoneNumberResponse>("users/{userId}/phoneNumbers/{phoneNumberId}",
                                                             new {userId = userId, phoneNumberId = phoneNumberId}).
                    WithPutMethod().WithJsonContent(userPhoneNumberDto, m_jsonOutputSettings);
            return request.GetResponse();
        }

        /// <summary>
        /// Admin twin of UpdateUserPhoneNumber; the same DTO and the same serializer settings are
        /// used.
        /// </summary>
        public UpdateUserPhoneNumberResponse UpdateUserPhoneNumberAsAdmin(int userId, int phoneNumberId, UserPhoneNumberDto userPhoneNumberDto)
        {
            var request =
                CreateRequest<UpdateUserPhoneNumberResponse>("admin/users/{userId}/phoneNumbers/{phoneNumberId}",
                                                             new { userId = userId, phoneNumberId = phoneNumberId }).
                    WithPutMethod().WithJsonContent(userPhoneNumberDto, m_jsonOutputSettings);
            return request.GetResponse();
        }
        public DeleteUserPhoneNumberResponse DeleteUserPhoneNumber(int userId, int phoneNumberId)
        {
            var request = CreateRequest<DeleteUserPhoneNumberResponse>("users/{userId}/phoneNumbers/{phoneNumberId}",
                                                                       new {userId = userId, phoneNumberId = phoneNumberId}
                                                                       ).WithDeleteMethod();
            return request.GetResponse();
        }
        public DeleteUserPhoneNumberResponse DeleteUserPhoneNumberAsAdmin(int userId, int phoneNumberId)
        {
            var request = CreateRequest<DeleteUserPhoneNumberResponse>("admin/users/{userId}/phoneNumbers/{phoneNumberId}",
                                                                       new { userId = userId, phoneNumberId = phoneNumberId}
                                                                       ).WithDeleteMethod();
            return request.GetResponse();
        }
        /// <summary>
        /// Lists the roles of one user through the non-admin route; offset and limit behave as in
        /// the address list.
        /// </summary>
        public GetRolesResponse GetRoles(int userId, int? offset = null, int? limit = null)
        {
            var request = CreateRequest<GetRolesResponse>("users/{userId}/roles", new {userId = userId, offset = offset, limit = limit});
            return request.GetResponse();
        }
        /// <summary>
        /// Reads one role assignment of a user; the response type is specific to this admin route
        /// rather than shared with GetRolesForUserAsAdmin.
        /// </summary>
        public GetUserRoleForUserAsAdminResponse GetUserRoleForUserAsAdmin(int userId, int roleId)
        {
            var request = CreateRequest<GetUserRoleForUserAsAdminResponse>("admin/users/{userId}/roles/{roleId}", new { userId = userId, roleId = roleId });
            return request.GetResponse();
        }
        /// <summary>
        /// Takes no user id: the route is the fixed path "admin/users/roles", so it lists roles in
        /// general rather than one user's roles.
        /// </summary>
        public GetRolesAsAdminResponse GetRolesAsAdmin(int? offset = null, int? limit = null)
        {
            var request = CreateRequest<GetRolesAsAdminResponse>("admin/users/roles", new { offset = offset, limit = limit });
            return request.GetResponse();
        }
        public GetRolesForUserAsAdminResponse GetRolesForUserAsAdmin(int userId, int? offset = null, int? limit = null)
        {
            var request = CreateRequest<GetRolesForUserAsAdminResponse>("admin/users/{userId}/roles", new { userId = userId, offset = offset, limit = limit });
            return request.GetResponse();
        }
        /// <summary>
        /// POST with no body: userId fills the path, while roleId and createdByUserId have no
        /// placeholder and travel outside the path, so the service learns the role and the acting
        /// user from them.
        /// </summary>
        public CreateRoleForUserAsAdminResponse CreateRoleForUserAsAdmin(int userId, int roleId, int createdByUserId)
        {
            var request = CreateRequest<CreateRoleForUserAsAdminResponse>("admin/users/{userId}/roles", new { userId = userId, roleId = roleId, createdByUserId = createdByUserId}).WithPostMethod();
            return request.GetResponse();
        }
        /// <summary>
        /// roleId is in the path here, unlike in the create call, and deletedByUserId rides along
        /// outside the path to identify the acting user.
        /// </summary>
        public DeleteRoleForUserAsAdminResponse DeleteRoleForUserAsAdmin(int userId, int roleId, int deletedByUserId)
        {
            var request =
                CreateRequest<DeleteRoleForUserAsAdminResponse>("admin/users/{userId}/roles/{roleId}",
                                                                new { userId = userId, roleId = roleId, deletedByUserId = deletedByUserId}).
                    WithDeleteMethod();
            return request.GetResponse();
        }
        /// <summary>
        /// The five lookups that follow share the "admin/users" template with no placeholder; which
        /// search runs depends only on which members the anonymous object carries.
        /// </summary>
        public GetUserByEmailAsAdminResponse GetUserByEmailAsAdmin(string email)
        {
            var request = CreateRequest<GetUserByEmailAsAdminResponse>("admin/users", new { email = email });
            return request.GetResponse();
        }
        /// <summary>
        /// Looks users up by a set of ids, optionally asking for a given level of description
        /// through fullDescriptionKind.
        /// </summary>
        public GetUsersAsAdminResponse GetUsersByIdsAsAdmin(IEnumerable<int> ids, FullDescriptionKind? fullDescriptionKind)
        {
            // CreateArrayParameterString folds the whole sequence into one string, because each
            // anonymous member carries a single value.
            string idsString = CreateArrayParameterString(ids);
            var request = CreateRequest<GetUsersAsAdminResponse>("admin/users", new { ids = idsString, fullDescriptionKind = fullDescriptionKind, });
            return request.GetResponse();
        }
        /// <summary>
        /// offset here is a plain int defaulting to 0, so it is always supplied, unlike the
        /// nullable offset of most other list methods.
        /// </summary>
        public GetUsersAsAdminResponse GetUsersByPartialEmailAsAdmin(IEnumerable<string> partialEmails, int offset = 0, int? limit = null)
        {
            string partialEmailsString = CreateArrayParameterString(partialEmails);
            var request = CreateRequest<GetUsersAsAdminResponse>("admin/users", new { partialEmails = partialEmailsString, offset = offset, limit = limit });
            return request.GetResponse();
        }
        public GetUsersAsAdminResponse GetUsersByPartialNameAsAdmin(IEnumerable<string> partialNames, int offset = 0, int? limit = null)
        {
            // The partial names go through the same string conversion as ids and emails before
            // being added to the request.
            string partialNamesString = CreateArrayParameterString(partialNames);
            var request = CreateRequest<GetUsersAsAdminResponse>("admin/users", new { partialNames = partialNamesString, offset = offset, limit = limit });
            return request.GetResponse();
        }

        /// <summary>
        /// Finds users holding a role; unlike the other admin list calls, the role id is a single
        /// int and needs no array conversion.
        /// </summary>
        public GetUsersAsAdminResponse GetUsersByRoleIdAsAdmin(int roleId, int? offset = null, int? limit = null)
        {
            var request = CreateRequest<GetUsersAsAdminResponse>("admin/users", new { roleId = roleId, offset = offset, limit = limit });
            return request.GetResponse();
        }

        /// <summary>
        /// The template "admin/users/{token}" has the same shape as the one in GetUserByIdAsAdmin,
        /// so the token string takes the place where a numeric id would go.
        /// </summary>
        public GetUserByTokenAsAdminResponse GetUserByTokenAsAdmin(string token, FullDescriptionKind? fullDescriptionKind = null)
        {
            var request = CreateRequest<GetUserByTokenAsAdminResponse>("admin/users/{token}", new { token = token, fullDescriptionKind = fullDescriptionKind });
            return request.GetResponse();
        }

        /// <summary>
        /// fullDescriptionKind defaults to null, in which case no description level is chosen by
        /// the caller.
        /// </summary>
        public GetUserByIdAsAdminResponse GetUserByIdAsAdmin(int userId, FullDescriptionKind? fullDescriptionKind = null)
        {
            var request = CreateRequest<GetUserByIdAsAdminResponse>("admin/users/{userId}", new { userId = userId, fullDescriptionKind = fullDescriptionKind });
            return request.GetResponse();
        }
        /// <summary>
        /// Besides userId, m_storefront from the client instance is added outside the path, so this
        /// update is tied to the storefront the client was set up with.
        /// </summary>
        public UpdateUserAsAdminResponse UpdateUserAsAdmin(int userId, UserDto userDto)
        {
            // PUT with the full UserDto as JSON, using the same m_jsonOutputSettings as the
            // address and phone methods.
            var request =
                CreateRequest<UpdateUserAsAdminResponse>("admin/users/{userId}",
                                                         new {userId = userId, storefront = m_storefront}).WithPutMethod
                                                                                                          ().
                    WithJsonContent(userDto, m_jsonOutputSettings);
            return request.GetResponse();
        }
        /// <summary>
        /// Posts a collection of affiliations to accept, again passing m_storefront outside the
        /// path; the route has no placeholders.
        /// </summary>
        public AcceptAffiliationResponse AcceptAffiliations(CreateAffiliationCollectionDto affiliations)
        {
            // Unlike every other body in this file, WithJsonContent gets no settings argument
            // here, so serialization of this DTO follows whatever WithJsonContent does without
            // m_jsonOutputSettings.
            var request =
                CreateRequest<AcceptAffiliationResponse>("affiliations/accept",
                                                         new {storefront = m_storefront}).WithPostMethod().
                    WithJsonContent(affiliations);
            return request.GetResponse();
        }
        /// <summary>
        /// POST with no body: sourceGroupId fills the path, and destinationAccountId, having no
        /// placeholder, travels outside the path to name the account to affiliate with.
        /// </summary>
        public CreateAffiliationResponse CreateGroupAffiliation(int sourceGroupId, int destinationAccountId)
        {
            var request = CreateRequest<CreateAffiliationResponse>("groups/{sourceGroupId}/affiliation",
                                                                   new { sourceGroupId = sourceGroupId, destinationAccountId = destinationAccountId }).WithPostMethod();
            return request.GetResponse();
        }
    }

#pragma warning restore 1591
}
