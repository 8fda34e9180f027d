/*
 * Builds and sends account-service calls for join requests, avatar and cover images, token, email
 * and name validation, password reset and change, email change, per-user checks, and account
 * lookup and search. Most operations come as three members: a private Do method that builds an
 * AutoWebServiceRequest through CreateRequest, a synchronous method that calls GetResponse on it,
 * and an async method that calls GetResponseAsync with a cancellation token. CreateRequest takes
 * an HTTP method, a path template and then alternating name/value arguments. Request bodies are
 * attached afterwards, as raw image bytes through WithContent or as DTOs through WithJsonContent,
 * usually with the shared m_jsonOutputSettings. Many requests also carry the client-wide
 * m_storefront value, and ID or kind lists are first flattened by CreateArrayParameterString.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.AccountServices.V1.Client.Dtos.Accounts;
using Lorvinix.AccountServices.V1.Client.Dtos.Events;
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;


namespace Lorvinix.AccountServices.V1.Client;


public sealed partial class AccountServicesClient
{
    // DeleteRequest

    private AutoWebServiceRequest<DeleteRequestResponse> DoDeleteRequest(int groupId, int requestId)
    {
        // Builds a DELETE keyed by both group and request, so the group ID travels in the path
        // alongside the request ID. The "groupId" and "requestId" names match the {groupId} and
        // {requestId} placeholders in the template, while "storefront" has no placeholder in the
        // path.
        return CreateRequest<DeleteRequestResponse>(
            HttpMethod.Delete,
            "groups/{groupId}/requests/{requestId}",
            "groupId", groupId,
            "requestId", requestId,
            "storefront", m_storefront);
    }

    // DeleteRequestWithoutGroupId

    public DeleteRequestWithoutGroupIdResponse DeleteRequestWithoutGroupId(int requestId)
    {
        
        // Blocks the calling thread until the response arrives. The request is built fresh on
        // every call, so repeated calls never share a request object.
        return DoDeleteRequestWithoutGroupId(requestId)
            .GetResponse();
    }

    /// <summary>
    /// Returns the task from GetResponseAsync directly instead of awaiting it. Building the request
    /// in DoDeleteRequestWithoutGroupId therefore runs synchronously before the task exists, and
    /// anything it throws reaches the caller immediately rather than through the task.
    /// </summary>
    public Task<DeleteRequestWithoutGroupIdResponse> DeleteRequestWithoutGroupIdAsync(int requestId, CancellationToken cancellationToken = default)
    {
 
        return DoDeleteRequestWithoutGroupId(requestId)
            .GetResponseAsync(cancellationToken);
    }

    /// <summary>
    /// Identifies the request only by its own ID, with no group context.
    /// </summary>
    private AutoWebServiceRequest<DeleteRequestWithoutGroupIdResponse> DoDeleteRequestWithoutGroupId(int requestId)
    {
        // Unlike DoDeleteRequest, this sends a POST to a "decline" sub-path rather than a DELETE.
        // Callers switching between the two overloads get a different HTTP method and URL shape.
        return CreateRequest<DeleteRequestWithoutGroupIdResponse>(
            HttpMethod.Post,
            "requests/{requestId}/decline",
            "requestId", requestId,
            "storefront", m_storefront);
        
    }

    // DeleteRequests

    public DeleteRequestsResponse DeleteRequests(ICollection<int> requestIds)
    {
        
        // Sends a single request covering every ID in the collection rather than one call per ID.
        return DoDeleteRequests(requestIds)
            .GetResponse();
    }

    public Task<DeleteRequestsResponse> DeleteRequestsAsync(ICollection<int> requestIds, CancellationToken cancellationToken = default)
    {
 
        // The cancellation token reaches only GetResponseAsync, because building the request
        // involves no I/O that could be cancelled.
        return DoDeleteRequests(requestIds)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<DeleteRequestsResponse> DoDeleteRequests(ICollection<int> requestIds)
    {
        // Collapses the whole ID collection into one string. The path has no placeholder for the
        // IDs, so they travel only through the "ids" name/value pair.
        string ids = CreateArrayParameterString(requestIds);
        // Targets the collection path "requests" with no ID in the path, unlike the single-request
        // variants.
        return CreateRequest<DeleteRequestsResponse>(
            HttpMethod.Delete,
            "requests",
            "ids", ids,
            "storefront", m_storefront);
    }

    // UpdateAvatar

    /// <summary>
    /// Updates or creates the avatar image for the account
    /// </summary>
    /// <param name="accountId">ID of the account</param>
    /// <param name="imageData">Image file data</param>
    /// <param name="contentType">The HTTP content type of the image (image/jpeg, image/png, image/gif)</param>
    /// <returns>The result of this operation</returns>
    public UpdateAvatarResponse UpdateAvatar(int accountId, byte[] imageData, string contentType)
    {
        
        // The method returns whatever GetResponse yields for UpdateAvatarResponse. Building the
        // request and sending it are split so that this method and UpdateAvatarAsync share one
        // builder.
        return DoUpdateAvatar(accountId, imageData, contentType)
            .GetResponse();
    }

    /// <summary>
    /// Because the task is returned without awaiting, a null imageData throws
    /// NullReferenceException at imageData.Length inside DoUpdateAvatar. That exception reaches the
    /// caller synchronously, before any task is produced.
    /// </summary>
    public Task<UpdateAvatarResponse> UpdateAvatarAsync(int accountId, byte[] imageData, string contentType, CancellationToken cancellationToken = default)
    {
 
        return DoUpdateAvatar(accountId, imageData, contentType)
            .GetResponseAsync(cancellationToken);
    }

    /// <summary>
    /// PUT is used for both creating and replacing the avatar, so the caller does not need to know
    /// whether one already exists.
    /// </summary>
    private AutoWebServiceRequest<UpdateAvatarResponse> DoUpdateAvatar(int accountId, byte[] imageData, string contentType)
    {
        // Builds the bare request first. The image body can only be attached once the request
        // object exists.
        var request = CreateRequest<UpdateAvatarResponse>(
            HttpMethod.Put,
            "accounts/{accountId}/avatar",
            "accountId", accountId,
            "storefront", m_storefront);
        // Sends the image bytes as-is, labelled with the caller's contentType, and passes the full
        // array length so the whole buffer is sent. The request returned by WithContent replaces
        // the local variable, so the body is part of what this method returns.
        request = request.WithContent(WebServiceContent.Create(contentType, imageData, imageData.Length));
        // Returning the reassigned variable ensures the caller receives the request that carries
        // the content.
        return request;
    }

    // DeleteAvatar

    public DeleteAvatarResponse DeleteAvatar(int accountId)
    {
        
        // Uses the same "accounts/{accountId}/avatar" path as UpdateAvatar, differing only in the
        // HTTP method.
        return DoDeleteAvatar(accountId)
            .GetResponse();
    }

    public Task<DeleteAvatarResponse> DeleteAvatarAsync(int accountId, CancellationToken cancellationToken = default)
    {
 
        // As with the other async wrappers, any exception thrown while building the request
        // surfaces synchronously to the caller rather than inside the task.
        return DoDeleteAvatar(accountId)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<DeleteAvatarResponse> DoDeleteAvatar(int accountId)
    {
        // DELETE carries no body here; only the account ID in the path and the storefront value
        // identify what is removed.
        return CreateRequest<DeleteAvatarResponse>(
            HttpMethod.Delete,
            "accounts/{accountId}/avatar",
            "accountId", accountId,
            "storefront", m_storefront);
    }

    // UpdateCoverPhoto

    /// <summary>
    /// Updates or creates the cover photo image for the account
    /// </summary>
    /// <param name="accountId">ID of the account</param>
    /// <param name="imageData">Image file data</param>
    /// <param name="contentType">The HTTP content type of the image (image/jpeg, image/png, image/gif)</param>
    /// <returns>The result of this operation</returns>
    public UpdateCoverPhotoResponse UpdateCoverPhoto(int accountId, byte[] imageData, string contentType)
    {
        
        // Mirrors UpdateAvatar but targets the "cover" sub-resource of the account.
        return DoUpdateCoverPhoto(accountId, imageData, contentType)
            .GetResponse();
    }

    public Task<UpdateCoverPhotoResponse> UpdateCoverPhotoAsync(int accountId, byte[] imageData, string contentType, CancellationToken cancellationToken = default)
    {
        // Building the request happens before the task is returned, so a null imageData fails at
        // the call site rather than inside the task.
        return DoUpdateCoverPhoto(accountId, imageData, contentType)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<UpdateCoverPhotoResponse> DoUpdateCoverPhoto(int accountId, byte[] imageData, string contentType)
    {
        // Only the final path segment ("cover" rather than "avatar") distinguishes this builder
        // from DoUpdateAvatar.
        var request = CreateRequest<UpdateCoverPhotoResponse>(
            HttpMethod.Put,
            "accounts/{accountId}/cover",
            "accountId", accountId,
            "storefront", m_storefront);
        // Attaches the raw bytes with the caller-supplied content type. imageData.Length is
        // evaluated here, so a null array fails at this line.
        request = request.WithContent(WebServiceContent.Create(contentType, imageData, imageData.Length));
        // Returns the request with content attached; returning the earlier value of request would
        // have no body.
        return request;
    }

    // DeleteCoverPhoto

    public DeleteCoverPhotoResponse DeleteCoverPhoto(int accountId)
    {
        
        // Synchronous counterpart of DeleteCoverPhotoAsync; both go through DoDeleteCoverPhoto.
        return DoDeleteCoverPhoto(accountId)
            .GetResponse();
    }

    public Task<DeleteCoverPhotoResponse> DeleteCoverPhotoAsync(int accountId, CancellationToken cancellationToken = default)
    {
 
        // Shares the builder with DeleteCoverPhoto, so the two cannot drift apart in path or
        // method.
        return DoDeleteCoverPhoto(accountId)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<DeleteCoverPhotoResponse> DoDeleteCoverPhoto(int accountId)
    {
        // Same path as UpdateCoverPhoto, but with DELETE and no content.
        return CreateRequest<DeleteCoverPhotoResponse>(
            HttpMethod.Delete,
            "accounts/{accountId}/cover",
            "accountId", accountId,
            "storefront", m_storefront);
    }

    // ValidateAccountToken

    public ValidateAccountTokenResponse ValidateAccountToken(TokenValidationDto tokenValidation)
    {
 
        // The token to check travels inside the DTO body, not in the URL.
        return DoValidateAccountToken(tokenValidation)
            .GetResponse();
    }

    public Task<ValidateAccountTokenResponse> ValidateAccountTokenAsync(TokenValidationDto tokenValidation, CancellationToken cancellationToken = default)
    {
 
        // The cancellation token applies to sending and receiving only; building the body is
        // synchronous.
        return DoValidateAccountToken(tokenValidation)
            .GetResponseAsync(cancellationToken);
    }

    /// <summary>
    /// Carries no storefront value, unlike the avatar, cover and request operations above.
    /// </summary>
    private AutoWebServiceRequest<ValidateAccountTokenResponse> DoValidateAccountToken(TokenValidationDto tokenValidation)
    {
        // Uses a fixed path with no name/value pairs; everything the service needs is in the JSON
        // body.
        var request = CreateRequest<ValidateAccountTokenResponse>(
            HttpMethod.Post,
            "accounts/token/validate");

        // Serialises the DTO with the shared m_jsonOutputSettings. Changing those settings changes
        // the wire format of every call that passes them.
        return request.WithJsonContent(tokenValidation, m_jsonOutputSettings);
    }

    // ValidateEmail

    public ValidateEmailResponse ValidateEmail(EmailValidationDto emailValidation)
    {
        
        // Submits a single address for validation; ValidateEmails handles a batch.
        return DoValidateEmail(emailValidation)
            .GetResponse();
    }

    public Task<ValidateEmailResponse> ValidateEmailAsync(EmailValidationDto emailValidation, CancellationToken cancellationToken = default)
    {
 
        // Returns the pending task from GetResponseAsync unchanged.
        return DoValidateEmail(emailValidation)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<ValidateEmailResponse> DoValidateEmail(EmailValidationDto emailValidation)
    {
        // POST to a fixed path with no name/value pairs and no storefront.
        var request = CreateRequest<ValidateEmailResponse>(
            HttpMethod.Post,
            "accounts/email/validate");

        // Unlike the token, group search name and event name validators, this calls
        // WithJsonContent without m_jsonOutputSettings. The body is therefore serialised with
        // whatever that one-argument overload uses.
        return request.WithJsonContent(emailValidation);
    }

    // ValidateEmails

    public ValidateEmailsResponse ValidateEmails(EmailsValidationDto emails)
    {
        
        // Validates the whole batch in one round trip.
        return DoValidateEmails(emails)
            .GetResponse();
    }

    public Task<ValidateEmailsResponse> ValidateEmailsAsync(EmailsValidationDto emails, CancellationToken cancellationToken = default)
    {
 
        // The async form follows the same build-then-send path as the synchronous one.
        return DoValidateEmails(emails)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<ValidateEmailsResponse> DoValidateEmails(EmailsValidationDto emails)
    {
        // Uses the plural "emails" path, distinct from the single-address endpoint.
        var request = CreateRequest<ValidateEmailsResponse>(
            HttpMethod.Post,
            "accounts/emails/validate");

        // Like DoValidateEmail, this passes no m_jsonOutputSettings, so the serialisation options
        // can differ from most other bodies in this client.
        return request.WithJsonContent(emails);
    }

    // ValidateGroupSearchName

    public ValidateGroupSearchNameResponse ValidateGroupSearchName(SearchNameValidationDto searchNameValidation)
    {
 
        // The name to check lives inside the DTO, not in the path.
        return DoValidateGroupSearchName(searchNameValidation)
            .GetResponse();
    }

    public Task<ValidateGroupSearchNameResponse> ValidateGroupSearchNameAsync(SearchNameValidationDto searchNameValidation, CancellationToken cancellationToken = default)
    {
 
        // Async counterpart that shares DoValidateGroupSearchName.
        return DoValidateGroupSearchName(searchNameValidation)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<ValidateGroupSearchNameResponse> DoValidateGroupSearchName(SearchNameValidationDto searchNameValidation)
    {
        // Targets the groups area rather than accounts, but follows the same fixed-path POST
        // pattern as the other validators.
        var request = CreateRequest<ValidateGroupSearchNameResponse>(
            HttpMethod.Post,
            "groups/searchname/validate");

        // Uses the shared output settings, matching the token and event-name validators.
        return request.WithJsonContent(searchNameValidation, m_jsonOutputSettings);
    }

    // ValidateEventName

    public ValidateNameResponse ValidateEventName(NameValidationDto nameValidation)
    {
 
        // The response type is the generic ValidateNameResponse rather than an event-specific one.
        return DoValidateEventName(nameValidation)
            .GetResponse();
    }

    public Task<ValidateNameResponse> ValidateEventNameAsync(NameValidationDto nameValidation, CancellationToken cancellationToken = default)
    {
 
        // Builds the request synchronously, then returns the send task.
        return DoValidateEventName(nameValidation)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<ValidateNameResponse> DoValidateEventName(NameValidationDto nameValidation)
    {
        // Posts to the events area with a fixed path and no storefront.
        var request = CreateRequest<ValidateNameResponse>(
            HttpMethod.Post,
            "events/name/validate");

        // Serialises with m_jsonOutputSettings like the other name and token validators.
        return request.WithJsonContent(nameValidation, m_jsonOutputSettings);
    }

    // CanResetPassword

    public CanResetPasswordResponse CanResetPassword(string resetToken, bool returnEmail = false)
    {
 
        // returnEmail defaults to false on both this method and its builder, so omitting it sends
        // false rather than leaving the pair out.
        return DoCanResetPassword(resetToken, returnEmail)
            .GetResponse();
    }

    public Task<CanResetPasswordResponse> CanResetPasswordAsync(string resetToken, bool returnEmail = false, CancellationToken cancellationToken = default)
    {
 
        // Forwards both arguments unchanged to the shared builder.
        return DoCanResetPassword(resetToken, returnEmail)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<CanResetPasswordResponse> DoCanResetPassword(string resetToken, bool returnEmail = false)
    {
        // A GET on the token's own path. CancelResetPassword reuses the identical
        // "users/{resetToken}" path with DELETE, so only the HTTP method tells the two apart. The
        // token is placed in the path, while returnEmail has no placeholder there.
        return CreateRequest<CanResetPasswordResponse>(
            HttpMethod.Get,
            "users/{resetToken}",
            "resetToken", resetToken,
            "returnEmail", returnEmail);
    }

    // CancelResetPassword

    public CancelResetPasswordResponse CancelResetPassword(string resetToken)
    {
        
        // Synchronous form; DoCancelResetPassword builds the request.
        return DoCancelResetPassword(resetToken)
            .GetResponse();
    }

    public Task<CancelResetPasswordResponse> CancelResetPasswordAsync(string resetToken, CancellationToken cancellationToken = default)
    {
 
        // Async form sharing the same builder.
        return DoCancelResetPassword(resetToken)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<CancelResetPasswordResponse> DoCancelResetPassword(string resetToken)
    {
        // Same path as DoCanResetPassword but with DELETE, and no returnEmail or storefront
        // values.
        return CreateRequest<CancelResetPasswordResponse>(
            HttpMethod.Delete,
            "users/{resetToken}",
            "resetToken", resetToken);
    }

    // ForgotPassword

    public ForgotPasswordResponse ForgotPassword(string email, string? storefront = null, string? emailTemplatePrefix = null)
    {
        
        // Optional storefront and template prefix default to null and are resolved in
        // DoForgotPassword.
        return DoForgotPassword(email, storefront, emailTemplatePrefix)
            .GetResponse();
    }

    public Task<ForgotPasswordResponse> ForgotPasswordAsync(string email, string? storefront = null, string? emailTemplatePrefix = null, CancellationToken cancellationToken = default)
    {
 
        // Passes the optional arguments through untouched; the fallback is applied only in the
        // builder.
        return DoForgotPassword(email, storefront, emailTemplatePrefix)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<ForgotPasswordResponse> DoForgotPassword(string email, string? storefront, string? emailTemplatePrefix)
    {
        // The email goes as a name/value pair, since the path has no placeholder for it.
        return CreateRequest<ForgotPasswordResponse>(
            HttpMethod.Post,
            "users/forgotpassword",
            "email", email,
            "storefront", storefront ?? m_storefront,
            "emailTemplatePrefix", emailTemplatePrefix);
    }

    // ResetPassword

    public ResetPasswordResponse ResetPassword(string resetToken, UserPasswordResetDto passwordResetDto, string? emailTemplatePrefix = null)
    {
        
        // The reset token picks the pending reset, and the DTO carries the new password.
        return DoResetPassword(resetToken, passwordResetDto, emailTemplatePrefix)
            .GetResponse();
    }

    public Task<ResetPasswordResponse> ResetPasswordAsync(string resetToken, UserPasswordResetDto passwordResetDto, string? emailTemplatePrefix = null, CancellationToken cancellationToken = default)
    {
 
        // Returns the send task directly after building the request.
        return DoResetPassword(resetToken, passwordResetDto, emailTemplatePrefix)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<ResetPasswordResponse> DoResetPassword(string resetToken, UserPasswordResetDto passwordResetDto, string? emailTemplatePrefix)
    {
        // Unlike DoForgotPassword, the storefront here is always m_storefront, with no per-call
        // override.
        var request = CreateRequest<ResetPasswordResponse>(
            HttpMethod.Post,
            "users/{resetToken}/resetpassword",
            "resetToken", resetToken,
            "storefront", m_storefront,
            "emailTemplatePrefix", emailTemplatePrefix);

        // The password DTO is serialised into the body with the shared settings, keeping it out of
        // the URL.
        return request.WithJsonContent(passwordResetDto, m_jsonOutputSettings);
    }

    // ChangePassword

    public ChangePasswordResponse ChangePassword(int userId, UserPasswordResetDto passwordResetDto, string? emailTemplatePrefix = null)
    {
        
        // Identifies the user by numeric ID rather than by reset token, but reuses the same
        // UserPasswordResetDto shape as ResetPassword.
        return DoChangePassword(userId, passwordResetDto, emailTemplatePrefix)
            .GetResponse();
    }

    public Task<ChangePasswordResponse> ChangePasswordAsync(int userId, UserPasswordResetDto passwordResetDto, string? emailTemplatePrefix = null, CancellationToken cancellationToken = default)
    {
 
        // Async counterpart sharing DoChangePassword.
        return DoChangePassword(userId, passwordResetDto, emailTemplatePrefix)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<ChangePasswordResponse> DoChangePassword(int userId, UserPasswordResetDto passwordResetDto, string? emailTemplatePrefix = null)
    {
        // Path differs from ResetPassword by keying on userId and ending in "changepassword". The
        // storefront and template prefix are supplied the same way.
        var request = CreateRequest<ChangePasswordResponse>(
            HttpMethod.Post,
            "users/{userId}/changepassword",
            "userId", userId,
            "storefront", m_storefront,
            "emailTemplatePrefix", emailTemplatePrefix);

        // Body serialisation matches ResetPassword, so both endpoints receive the same DTO format.
        return request.WithJsonContent(passwordResetDto, m_jsonOutputSettings);
    }

    // ChangeEmail

    public ChangeEmailResponse ChangeEmail(int userId, UserEmailResetDto emailResetDto, string? emailTemplatePrefix = null)
    {
        
        // The new email travels in UserEmailResetDto, not in the URL.
        return DoChangeEmail(userId, emailResetDto, emailTemplatePrefix)
            .GetResponse();
    }

    public Task<ChangeEmailResponse> ChangeEmailAsync(int userId, UserEmailResetDto emailResetDto, string? emailTemplatePrefix = null, CancellationToken cancellationToken = default)
    {
 
        // Forwards all three arguments to the shared builder.
        return DoChangeEmail(userId, emailResetDto, emailTemplatePrefix)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<ChangeEmailResponse> DoChangeEmail(int userId, UserEmailResetDto emailResetDto, string? emailTemplatePrefix)
    {
        // POST to "users/{userId}/email" with the client's storefront and the optional template
        // prefix.
        var request = CreateRequest<ChangeEmailResponse>(
            HttpMethod.Post,
            "users/{userId}/email",
            "userId", userId,
            "storefront", m_storefront,
            "emailTemplatePrefix", emailTemplatePrefix);

        // Serialised with the shared output settings, like the password operations.
        return request.WithJsonContent(emailResetDto, m_jsonOutputSettings);
    }

    // IsEmployee

    public IsEmployeeResponse IsEmployee(int userId)
    {
        
        // Per-user check keyed by numeric ID.
        return DoIsEmployee(userId)
            .GetResponse();
    }

    public Task<IsEmployeeResponse> IsEmployeeAsync(int userId, CancellationToken cancellationToken = default)
    {
 
        // Async form; builds the request synchronously before returning the task.
        return DoIsEmployee(userId)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<IsEmployeeResponse> DoIsEmployee(int userId)
    {
        // GET with only the user ID in the path and no storefront.
        return CreateRequest<IsEmployeeResponse>(
            HttpMethod.Get,
            "users/{userId}/isemployee",
            "userId", userId);
    }

    // HasRole

    public HasRoleResponse HasRole(string roleId)
    {
        
        // Takes only a role ID; no user ID is passed by this code.
        return DoHasRole(roleId)
            .GetResponse();
    }

    public Task<HasRoleResponse> HasRoleAsync(string roleId, CancellationToken cancellationToken = default)
    {
 
        // Returns the task from GetResponseAsync unchanged.
        return DoHasRole(roleId)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<HasRoleResponse> DoHasRole(string roleId)
    {
        // The roleId is a string, so it is placed into the path as given.
        return CreateRequest<HasRoleResponse>(
            HttpMethod.Get,
            "userroles/{roleId}/hasrole",
            "roleId", roleId);
    }

    // CanMessageUser

    public CanMessageUserResponse CanMessageUser(int userId)
    {
        
        // Checks messaging for the given user ID only.
        return DoCanMessageUser(userId)
            .GetResponse();
    }

    public Task<CanMessageUserResponse> CanMessageUserAsync(int userId, CancellationToken cancellationToken = default)
    {
 
        // Async counterpart sharing DoCanMessageUser.
        return DoCanMessageUser(userId)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<CanMessageUserResponse> DoCanMessageUser(int userId)
    {
        // GET with the user ID in the path and no storefront or body.
        return CreateRequest<CanMessageUserResponse>(
            HttpMethod.Get,
            "users/{userId}/canmessage",
            "userId", userId);
    }

    // GetAccount

    /// <summary>
    /// Retrieve basic information related to the account
    /// </summary>
    /// <param name="accountId">The ID of the account to retrieve</param>
    /// <returns>A result containing basic information relating to the account</returns>
    public GetAccountResponse GetAccount(int accountId)
    {
        
        // Fetches one account by ID; GetAccounts fetches many in one call.
        return DoGetAccount(accountId)
            .GetResponse();
    }

    public Task<GetAccountResponse> GetAccountAsync(int accountId, CancellationToken cancellationToken = default)
    {
 
        // Async form of the single-account lookup.
        return DoGetAccount(accountId)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<GetAccountResponse> DoGetAccount(int accountId)
    {
        // Sends no storefront value, unlike the avatar and cover operations on the same
        // "accounts/{accountId}" prefix.
        return CreateRequest<GetAccountResponse>(
            HttpMethod.Get,
            "accounts/{accountId}",
            "accountId", accountId);
    }

    // GetAccounts

    /// <summary>
    /// Retrieves an array of accounts using the specified array of account IDs
    /// </summary>
    /// <param name="ids">The IDs of the accounts to retrieve.</param>
    /// <returns>An array of account data</returns>
    public GetAccountsResponse GetAccounts(IEnumerable<int> ids)
    {
        
        // Takes IEnumerable<int>, while the search overload starts with a string query, so the
        // argument type picks the overload.
        return DoGetAccounts(ids)
            .GetResponse();
    }

    public Task<GetAccountsResponse> GetAccountsAsync(IEnumerable<int> ids, CancellationToken cancellationToken = default)
    {
 
        // Async counterpart of the ID lookup.
        return DoGetAccounts(ids)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<GetAccountsResponse> DoGetAccounts(IEnumerable<int> ids)
    {

        // Flattens all IDs into one value for the "ids" pair; the sequence is read here, while the
        // request is built.
        string idsString = CreateArrayParameterString(ids);
        // GET on the collection path with only the IDs; the search overload uses the same path
        // with other names.
        return CreateRequest<GetAccountsResponse>(
            HttpMethod.Get,
            "accounts",
            "ids", idsString);
    }

    // GetAccounts

    /// <summary>
    /// This call returns the accounts matching the search query
    /// </summary>
    /// <param name="query">The text filter to apply when searching accounts</param>
    /// <param name="offset">The offset from the top of the list to load accounts</param>
    /// <param name="limit">The maximum number of accounts to load</param>
    /// <param name="latitude">The search center latitude location</param>
    /// <param name="longitude">The search center longitude location</param>
    /// <param name="searchRadiusInMiles">The maximum distance from the centerpoint used as a filter on the results</param>
    /// <returns>The search results</returns>
    public GetAccountsResponse GetAccounts(string query, string? groupSearchKind = null, string? userSearchKind = null, int? offset = null, int? limit = null, double? latitude = null, double? longitude = null, double? searchRadiusInMiles = null, IEnumerable<string>? accountKinds = null, IEnumerable<string>? groupKinds = null)
    {
        
        // All filters are optional except query. Each one is forwarded unchanged to the builder,
        // which decides how it is sent.
        return DoGetAccounts(query, groupSearchKind, userSearchKind, offset, limit, latitude, longitude, searchRadiusInMiles, accountKinds, groupKinds)
            .GetResponse();
    }

    public Task<GetAccountsResponse> GetAccountsAsync(string query, string? groupSearchKind = null, string? userSearchKind = null, int? offset = null, int? limit = null, double? latitude = null, double? longitude = null, double? searchRadiusInMiles = null, IEnumerable<string>? accountKinds = null, IEnumerable<string>? groupKinds = null, CancellationToken cancellationToken = default)
    {
 
        // Same argument list plus a cancellation token, which only reaches GetResponseAsync.
        return DoGetAccounts(query, groupSearchKind, userSearchKind, offset, limit, latitude, longitude, searchRadiusInMiles, accountKinds, groupKinds)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<GetAccountsResponse> DoGetAccounts(string query, string? groupSearchKind = null, string? userSearchKind = null, int? offset = null, int? limit = null, double? latitude = null, double? longitude = null, double? searchRadiusInMiles = null, IEnumerable<string>? accountKinds = null, IEnumerable<string>? groupKinds = null)
    {

        // Both kind lists are flattened before the call, even when null, so
        // CreateArrayParameterString receives whatever the caller passed.
        string accountKindsString = CreateArrayParameterString(accountKinds);
        string groupKindsString = CreateArrayParameterString(groupKinds);
        // The argument names differ from the query names: query goes as "q", searchRadiusInMiles
        // as "distance" and accountKinds as "kinds". Renaming a parameter therefore does not
        // change what is sent, but editing these string literals does.
        return CreateRequest<GetAccountsResponse>(
            HttpMethod.Get,
            "accounts",
            "q", query,
            "groupSearchKind", groupSearchKind,
            "userSearchKind", userSearchKind,
            "offset", offset,
            "limit", limit,
            "latitude", latitude,
            "longitude", longitude,
            "distance", searchRadiusInMiles,
            "kinds", accountKindsString,
            "groupKinds", groupKindsString);
    }

    // GetAccountsByReferralCode

    /// <summary>
    /// This call returns the accounts matching the exact referral code
    /// </summary>
    /// <param name="referralCode">The referral code to search for</param>
    /// <returns>The search results</returns>
    public GetAccountsResponse GetAccountsByReferralCode(string referralCode)
    {
        
        // Returns the same GetAccountsResponse type as the search and ID lookups.
        return DoGetAccountsByReferralCode(referralCode)
            .GetResponse();
    }

    public Task<GetAccountsResponse> GetAccountsByReferralCodeAsync(string referralCode, CancellationToken cancellationToken = default)
    {
 
        // Async form of the referral-code lookup.
        return DoGetAccountsByReferralCode(referralCode)
            .GetResponseAsync(cancellationToken);
    }

    private AutoWebServiceRequest<GetAccountsResponse> DoGetAccountsByReferralCode(string referralCode)
    {
        // Uses the shared "accounts" path with only "referralCode", so the name of the value
        // selects this kind of lookup.
        return CreateRequest<GetAccountsResponse>(
            HttpMethod.Get,
            "accounts",
            "referralCode", referralCode);
    }

    // GetAccountsAsAdmin

    /// <summary>
    /// Gets the specified accounts as an administrator
    /// </summary>
    /// <param name="ids">An array of the account IDs to search for.  If not included, all accounts are searched</param>
    /// <param name="offset">The offset from the top of the list to load</param>
    /// <param name="limit">The maximum number of records to load</param>
    /// <param name="userIdForRelationships">The userId causing the request, used to determine followed status and users_groups membership statuses.</param>
    /// <returns>The specified account info</returns>
    public GetAccountsAsAdminResponse GetAccountsAsAdmin(IEnumerable<int>? ids = null, int? offset = null, int? limit = null, int? userIdForRelationships = null)
    {
        
        // Every argument is optional and passed through unchanged. The doc comment says a null ids
        // searches all accounts, with offset and limit paging the result.
        return DoGetAccountsAsAdmin(ids, offset, limit, userIdForRelationships)
            .GetResponse();
    }

    public Task<GetAccountsAsAdminResponse> GetAccountsAsAdminAsync(IEnumerable<int>? ids = null, int? offset = null, int? limit = null, int? userIdForRelationships = null, CancellationToken cancellationToken = default)
    {
 
        // Async counterpart taking the same optional filters plus a cancellation token.
        return DoGetAccountsAsAdmin(ids, offset, limit, userIdForRelationships)
            .GetResponseAsync(cancellationToken);
    }
}
