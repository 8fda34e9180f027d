/*
 * Builds and signs HTTP requests for an OAuth account-service web API: consumers, users,
 * sign-in/out and indirect-authentication keys. Each public operation has a blocking and a
 * Task-returning form. Both forms share one private Do* builder, which calls a CreateRequest
 * overload. That overload joins the base URI with a relative path or pattern, and DoCreateRequest
 * attaches an Authorization header computed by CreateAuthorizationHeader. The consumer credentials
 * are fixed at construction, while the access token and secret can be replaced through
 * SetAccessCredentials. They are read when each request is built, so a new value affects only
 * requests created afterwards.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Net;
using Sytato.Utility.OAuth;
using Sytato.Utility.Json.Web;
using System.Threading.Tasks;
using System.Threading;
using Lorvinix.AccountServices.OAuth.Client.Responses;
using Lorvinix.AccountServices.OAuth.Client.Dtos;
using Sytato.Utility.Security;

namespace Lorvinix.AccountServices.OAuth.Client.Client
{
    public sealed class OAuthClient
    {
        // Http header keys
        private const string c_referrerKey = "x-referrer";
        /// <summary>
        /// Both header keys are used only by DoCreateUser, and each header is added only when its
        /// property is not blank.
        /// </summary>
        private const string c_requestIpAddressKey = "X-LorvinixRequestIpAddress";

        /// <summary>
        /// Prefix for every request URI. It is joined by string concatenation, not by Uri
        /// combining, so it must end with a slash: a base ending in "api/" plus "consumers" gives
        /// "api/consumers", but a base ending in "api" would give "apiconsumers".
        /// </summary>
        private readonly Uri m_baseUri;
        /// <summary>
        /// Shared by every request object this client creates; IgnoresExtraProperties is forced to
        /// true in the constructor.
        /// </summary>
        private readonly JsonInputSettings m_jsonInputSettings;
        /// <summary>
        /// Shared by every request object this client creates; built from defaults when the
        /// settings supply none.
        /// </summary>
        private readonly WebServiceRequestSettings m_requestSettings;

        /// <summary>
        /// Signature kind used by every CreateRequest overload that takes no explicit kind; only
        /// GetAccessCredentials overrides it.
        /// </summary>
        private readonly SignatureKind m_signatureKind;

        /// <summary>
        /// Mutable, together with m_accessSecret; read when an Authorization header is computed,
        /// never cached in a built request's settings.
        /// </summary>
        private string m_accessToken;
        private string m_accessSecret;

        public OAuthClient(OAuthClientSettings settings, Uri baseUri, 
            string consumerToken, string consumerSecret)
        {
            // A null settings argument is replaced by a default instance, so the reads below never
            // dereference null.
            settings = settings ?? new OAuthClientSettings();

            // Not validated here; see the slash rule on the field.
            m_baseUri = baseUri;
            
            ConsumerToken = consumerToken;
            ConsumerSecret = consumerSecret;

            m_accessToken = settings.AccessToken;
            m_accessSecret = settings.AccessSecret;

            // The settings value is nullable; with no kind given, requests fall back to plaintext
            // signatures.
            m_signatureKind = settings.SignatureKind ?? SignatureKind.Plaintext;

            // Setting up the JsonInputSettings
            JsonInputSettings jsonInputSettings = settings.JsonInputSettings ?? new JsonInputSettings();
            // Forced even when the caller supplied its own JsonInputSettings instance, so the
            // caller's value for this flag is overridden.
            jsonInputSettings.IgnoresExtraProperties = true;
            m_jsonInputSettings = jsonInputSettings;

            m_requestSettings = settings.RequestSettings ?? new WebServiceRequestSettings();
        }

        public string ConsumerToken { get; }
        public string ConsumerSecret { get; }

        /// <summary>
        /// Replaces both values together. Requests already built keep the header computed from the
        /// earlier values; only later CreateRequest calls see the new ones.
        /// </summary>
        public void SetAccessCredentials(string token, string secret)
        {
            m_accessToken = token;
            m_accessSecret = secret;
        }

        /// <summary>
        /// Always signs with HMAC-SHA1 and includes the access credentials, whatever
        /// m_signatureKind is. The signature is computed over the URI carrying only the jsonp
        /// parameter. The header value is then appended as an authorizationHeader parameter, so the
        /// signature does not cover that parameter.
        /// </summary>
        public Uri GetUriForSettingSingleSignInCookie(string jsonp)
        {
            var uri = UriUtility.FromPattern(string.Format("{0}users/cookies", m_baseUri),
                "jsonp", jsonp);

            var authorizationHeader = OAuthUtility.CreateHmacSha1AuthorizationHeaderValue(uri, "GET",
                ConsumerToken, ConsumerSecret, m_accessToken, m_accessSecret);
            return UriUtility.FromPattern(uri.OriginalString,
                "authorizationHeader", authorizationHeader);
        }

        /// <summary>
        /// Same shape as GetUriForSettingSingleSignInCookie, but the signature uses the consumer
        /// token and secret only. No access credentials are passed.
        /// </summary>
        public Uri GetUriForGettingAccessCredentials(string jsonp)
        {
            var uri = UriUtility.FromPattern(string.Format("{0}users/credentials", m_baseUri),
                "jsonp", jsonp);

            var authorizationHeader = OAuthUtility.CreateHmacSha1AuthorizationHeaderValue(uri, "GET",
                ConsumerToken, ConsumerSecret);
            return UriUtility.FromPattern(uri.OriginalString,
                "authorizationHeader", authorizationHeader);
        }

        /// <summary>
        /// Like every pair below, the blocking and Task forms share one Do* builder, so the URI,
        /// method, headers and body are identical and only the way the response is awaited differs.
        /// </summary>
        public GetAccessCredentialsResponse GetAccessCredentials()
        {
            var request = DoGetAccessCredentials();
            return request.GetResponse();
        }

        public Task<GetAccessCredentialsResponse> GetAccessCredentialsAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoGetAccessCredentials();
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<GetAccessCredentialsResponse> DoGetAccessCredentials()
        {
            // The one endpoint that passes an explicit kind. The SignatureKind overload of
            // CreateRequest is chosen over the params overload because its argument type matches
            // exactly. The request is HMAC-SHA1 signed over this URI and GET even when the client
            // default is plaintext.
            return CreateRequest<GetAccessCredentialsResponse>(HttpMethod.Get, "users/accesscredentials", SignatureKind.Hmacsha1);
        }

        public CreateConsumerResponse CreateConsumer(ConsumerDto consumerDto)
        {
            var request = DoCreateConsumer(consumerDto);
            return request.GetResponse();
        }

        public Task<CreateConsumerResponse> CreateConsumerAsync(ConsumerDto consumerDto, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoCreateConsumer(consumerDto);
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<CreateConsumerResponse> DoCreateConsumer(ConsumerDto consumerDto)
        {
            // The DTO becomes the JSON body. The signature covers only the URI and method, so the
            // body is not part of it.
            return CreateRequest<CreateConsumerResponse>(HttpMethod.Post, "consumers").WithJsonContent(consumerDto);
        }

        public ListConsumersResponse ListAuthorizedConsumers()
        {
            var request = DoListAuthorizedConsumers();
            return request.GetResponse();
        }

        public Task<ListConsumersResponse> ListAuthorizedConsumersAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoListAuthorizedConsumers();
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<ListConsumersResponse> DoListAuthorizedConsumers()
        {
            // The three list endpoints differ only in their last path segment and share
            // ListConsumersResponse as the result type.
            return CreateRequest<ListConsumersResponse>(HttpMethod.Get, "consumers/authorized");
        }

        public ListConsumersResponse ListRegisteredConsumers()
        {
            var request = DoListRegisteredConsumers();
            return request.GetResponse();
        }

        public Task<ListConsumersResponse> ListRegisteredConsumersAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoListRegisteredConsumers();
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<ListConsumersResponse> DoListRegisteredConsumers()
        {
            // Same request shape as the authorized list, on the registered path segment.
            return CreateRequest<ListConsumersResponse>(HttpMethod.Get, "consumers/registered");
        }

        public ListConsumersResponse ListTrustedConsumers()
        {
            var request = DoListTrustedConsumers();
            return request.GetResponse();
        }

        public Task<ListConsumersResponse> ListTrustedConsumersAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoListTrustedConsumers();
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<ListConsumersResponse> DoListTrustedConsumers()
        {
            // Same request shape as the authorized list, on the trusted path segment.
            return CreateRequest<ListConsumersResponse>(HttpMethod.Get, "consumers/trusted");
        }

        public UpdateConsumerResponse UpdateConsumer(string consumerToken, ConsumerDto consumerDto)
        {
            var request = DoUpdateConsumer(consumerToken, consumerDto);
            return request.GetResponse();
        }

        public Task<UpdateConsumerResponse> UpdateConsumerAsync(string consumerToken, ConsumerDto consumerDto, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoUpdateConsumer(consumerToken, consumerDto);
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<UpdateConsumerResponse> DoUpdateConsumer(string consumerToken, ConsumerDto consumerDto)
        {
            // The token fills the {consumerToken} placeholder through the pattern overload, and
            // the DTO is sent as the JSON body of a PUT.
            return CreateRequest<UpdateConsumerResponse>(HttpMethod.Put, "consumers/{consumerToken}", "consumerToken", consumerToken)
                .WithJsonContent(consumerDto);
        }

        public RegenerateConsumerCredentialsResponse RegenerateConsumerCredentials(string consumerToken)
        {
            var request = DoRegenerateConsumerCredentials(consumerToken);
            return request.GetResponse();
        }

        public Task<RegenerateConsumerCredentialsResponse> RegenerateConsumerCredentialsAsync(string consumerToken, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoRegenerateConsumerCredentials(consumerToken);
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<RegenerateConsumerCredentialsResponse> DoRegenerateConsumerCredentials(string consumerToken)
        {
            // POST with no body; the only input is the token placed in the path.
            return CreateRequest<RegenerateConsumerCredentialsResponse>(HttpMethod.Post, "consumers/{consumerToken}/regenerate",
                "consumerToken", consumerToken);
        }

        public RevokeConsumerAccessResponse RevokeConsumerAccess(string consumerToken)
        {
            var request = DoRevokeConsumerAccess(consumerToken);
            return request.GetResponse();
        }

        public Task<RevokeConsumerAccessResponse> RevokeConsumerAccessAsync(string consumerToken, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoRevokeConsumerAccess(consumerToken);
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<RevokeConsumerAccessResponse> DoRevokeConsumerAccess(string consumerToken)
        {
            // Same shape as regenerate: a POST with no body to a token-specific path.
            return CreateRequest<RevokeConsumerAccessResponse>(HttpMethod.Post, "consumers/{consumerToken}/revoke",
                "consumerToken", consumerToken);
        }

        public DeleteConsumerResponse DeleteConsumer(string consumerToken)
        {
            var request = DoDeleteConsumer(consumerToken);
            return request.GetResponse();
        }

        public Task<DeleteConsumerResponse> DeleteConsumerAsync(string consumerToken, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoDeleteConsumer(consumerToken);
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<DeleteConsumerResponse> DoDeleteConsumer(string consumerToken)
        {
            // Uses the same path pattern as UpdateConsumer, but with DELETE and no body.
            return CreateRequest<DeleteConsumerResponse>(HttpMethod.Delete, "consumers/{consumerToken}", "consumerToken", consumerToken);
        }
        
        /// <summary>
        /// Copies the loose arguments into a UserCreationProperties and delegates to DoCreateUser.
        /// These overloads leave RequestIpAddress unassigned, so they offer no way to send the
        /// IP-address header.
        /// </summary>
        [Obsolete("Use new method: CreateUser(UserDto userDto, UserCreationProperties userCreationProperties)")]
        public CreateUserResponse CreateUser(UserDto userDto, string userAgent = null, string platform = null, string application = null, string referrer = null, uint version = 0, string emailTemplatePrefix = null)
        {
            var userCreationProperties = new UserCreationProperties
            {
                UserAgent = userAgent,
                Platform = platform,
                Application = application,
                Referrer = referrer,
                Version = version,
                EmailTemplatePrefix = emailTemplatePrefix,
            };
            var request = DoCreateUser(userDto, userCreationProperties);
            return request.GetResponse();
        }

        /// <summary>
        /// Async counterpart of the legacy overload, with the same mapping and the same absence of
        /// RequestIpAddress.
        /// </summary>
        [Obsolete("Use new method: CreateUserAsync(UserDto userDto, UserCreationProperties userCreationProperties, CancellationToken cancellationToken = default(CancellationToken))")]
        public Task<CreateUserResponse> CreateUserAsync(UserDto userDto, string userAgent = null, string platform = null, string application = null, string referrer = null, uint version = 0, string emailTemplatePrefix = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var userCreationProperties = new UserCreationProperties
            {
                UserAgent = userAgent,
                Platform = platform,
                Application = application,
                Referrer = referrer,
                Version = version,
                EmailTemplatePrefix = emailTemplatePrefix,
            };
            var request = DoCreateUser(userDto, userCreationProperties);
            return request.GetResponseAsync(cancellationToken);
        }

        public CreateUserResponse CreateUser(UserDto userDto, UserCreationProperties userCreationProperties)
        {
            var request = DoCreateUser(userDto, userCreationProperties);
            return request.GetResponse();
        }

        public Task<CreateUserResponse> CreateUserAsync(UserDto userDto, UserCreationProperties userCreationProperties, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoCreateUser(userDto, userCreationProperties);
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<CreateUserResponse> DoCreateUser(UserDto userDto, UserCreationProperties userCreationProperties)
        {
            // Needed because the properties are dereferenced right away. The legacy overloads
            // always pass a new instance, so only direct callers of the newer overloads can reach
            // this throw.
            if (userCreationProperties == null)
            {
                throw new ArgumentNullException(nameof(userCreationProperties));
            }

            // The pattern "users" has no placeholders, so the four pairs are handed to
            // UriUtility.FromPattern as extra parameters. Version is a uint and is passed as a
            // value, not a string. The user DTO is the JSON body.
            var request = CreateRequest<CreateUserResponse>(HttpMethod.Post, "users", "platform", userCreationProperties.Platform, "application", userCreationProperties.Application, 
                "version", userCreationProperties.Version, "emailTemplatePrefix", userCreationProperties.EmailTemplatePrefix)
                .WithJsonContent(userDto);                

            // Null, empty or whitespace user agents are skipped, leaving the request's own user
            // agent in place. A non-blank value is URL-encoded before it is assigned.
            if (!String.IsNullOrWhiteSpace(userCreationProperties.UserAgent))
            {
                request.UserAgent = UrlEncoding.Encode(userCreationProperties.UserAgent);
            }

            if (!String.IsNullOrWhiteSpace(userCreationProperties.Referrer))
            {
                // Each optional header gets its own collection. WithAdditionalHeaders returns a
                // request that is assigned back, so the result must be kept or the header is lost.
                var httpHeaders = new WebHeaderCollection();
                httpHeaders[c_referrerKey] = userCreationProperties.Referrer;
                request = request.WithAdditionalHeaders(httpHeaders);
            }                        

            // Added after the referrer header, using the same reassign pattern; skipped when the
            // address is null or blank.
            if (!String.IsNullOrWhiteSpace(userCreationProperties.RequestIpAddress))
            {
                var requestIpAddressHeader = new WebHeaderCollection();
                requestIpAddressHeader[c_requestIpAddressKey] = userCreationProperties.RequestIpAddress;
                request = request.WithAdditionalHeaders(requestIpAddressHeader);
            }

            return request;
        }

        public SignInUserResponse SignInUser(UserDto userDto, bool allowSession = false)
        {
            var request = DoSignInUser(userDto, allowSession);
            return request.GetResponse();
        }

        public Task<SignInUserResponse> SignInUserAsync(UserDto userDto, bool allowSession = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoSignInUser(userDto, allowSession);
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<SignInUserResponse> DoSignInUser(UserDto userDto, bool allowSession = false)
        {
            // allowSession is passed as a pattern parameter (false unless the caller opts in), and
            // the user DTO is the JSON body.
            return CreateRequest<SignInUserResponse>(HttpMethod.Post, "users/signin", "allowSession", allowSession)
                .WithJsonContent(userDto);
        }

        public SignOutUserResponse SignOutUser()
        {
            var request = DoSignOutUser();
            return request.GetResponse();
        }

        public Task<SignOutUserResponse> SignOutUserAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoSignOutUser();
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<SignOutUserResponse> DoSignOutUser()
        {
            // POST with no body and no parameters; which user is signed out depends only on the
            // access credentials in the Authorization header.
            return CreateRequest<SignOutUserResponse>(HttpMethod.Post, "users/signout");
        }

        public GetCurrentUserResponse GetCurrentUser(bool setCookie = false, bool setAlias = false)
        {
            var request = DoGetCurrentUser(setCookie, setAlias);
            return request.GetResponse();
        }

        public Task<GetCurrentUserResponse> GetCurrentUserAsync(bool setCookie = false, bool setAlias = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoGetCurrentUser(setCookie, setAlias);
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<GetCurrentUserResponse> DoGetCurrentUser(bool setCookie = false, bool setAlias = false)
        {
            // Both flags are always sent as parameters, including when they are false.
            return CreateRequest<GetCurrentUserResponse>(HttpMethod.Get, "users/current", "setCookie", setCookie, "setAlias", setAlias);
        }

        public GetAvailableActionsResponse GetCurrentUserActions()
        {
            var request = DoGetCurrentUserActions();
            return request.GetResponse();
        }

        public Task<GetAvailableActionsResponse> GetCurrentUserActionsAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoGetCurrentUserActions();
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<GetAvailableActionsResponse> DoGetCurrentUserActions()
        {
            // GET with no parameters; the result depends on the access credentials in the
            // signature.
            return CreateRequest<GetAvailableActionsResponse>(HttpMethod.Get, "users/actions");
        }

        public CreateIndirectAuthenticationKeyResponse CreateIndirectAuthenticationKey()
        {
            var request = DoCreateIndirectAuthenticationKey();
            return request.GetResponse();
        }

        public Task<CreateIndirectAuthenticationKeyResponse> CreateIndirectAuthenticationKeyAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoCreateIndirectAuthenticationKey();
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<CreateIndirectAuthenticationKeyResponse> DoCreateIndirectAuthenticationKey()
        {
            // POST with no body; the response type holds the created key, which the two key-based
            // methods below take as input.
            return CreateRequest<CreateIndirectAuthenticationKeyResponse>(HttpMethod.Post, "indirectauthentication");
        }

        public CreateAccessCredentialsResponse CreateAccessCredentialsForIndirectAuthenticationKey(string key)
        {
            var request = DoCreateAccessCredentialsForIndirectAuthenticationKey(key);
            return request.GetResponse();
        }

        public Task<CreateAccessCredentialsResponse> CreateAccessCredentialsForIndirectAuthenticationKeyAsync(string key, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoCreateAccessCredentialsForIndirectAuthenticationKey(key);
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<CreateAccessCredentialsResponse> DoCreateAccessCredentialsForIndirectAuthenticationKey(string key)
        {
            // Shares its path with the GET below: POST here and GET there, both with the key in
            // the {key} placeholder.
            return CreateRequest<CreateAccessCredentialsResponse>(HttpMethod.Post, "indirectauthentication/{key}/accesscredentials", "key", key);
        }

        public GetAccessCredentialsFromIndirectAuthenticationKeyResponse GetAccessCredentialsForIndirectAuthenticationKey(string key)
        {
            var request = DoGetAccessCredentialsForIndirectAuthenticationKey(key);
            return request.GetResponse();
        }

        public Task<GetAccessCredentialsFromIndirectAuthenticationKeyResponse> GetAccessCredentialsForIndirectAuthenticationKeyAsync(string key, CancellationToken cancellationToken = default(CancellationToken))
        {
            var request = DoGetAccessCredentialsForIndirectAuthenticationKey(key);
            return request.GetResponseAsync(cancellationToken);
        }

        private AutoWebServiceRequest<GetAccessCredentialsFromIndirectAuthenticationKeyResponse> DoGetAccessCredentialsForIndirectAuthenticationKey(string key)
        {
            // Same path as the create call, read with GET; the key fills the {key} placeholder.
            return CreateRequest<GetAccessCredentialsFromIndirectAuthenticationKeyResponse>(HttpMethod.Get, "indirectauthentication/{key}/accesscredentials", "key", key);
        }

        #region Private methods

        /// <summary>
        /// Used by calls with no parameters. new Uri needs the joined string to be absolute, so a
        /// base URI that does not make it absolute makes this constructor throw.
        /// </summary>
        private AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(HttpMethod httpMethod, string relativeUri)
        {
            var uri = new Uri(m_baseUri + relativeUri);
            return DoCreateRequest<TResponse>(httpMethod, uri, m_signatureKind);
        }

        /// <summary>
        /// Same joining as the overload above, but the caller picks the signature kind instead of
        /// using m_signatureKind.
        /// </summary>
        private AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(HttpMethod httpMethod, string relativeUri, SignatureKind signatureKind)
        {
            var uri = new Uri(m_baseUri + relativeUri);
            return DoCreateRequest<TResponse>(httpMethod, uri, signatureKind);
        }

        /// <summary>
        /// Adds query string parameters to the base uri and wraps it in a web service request. 
        /// </summary>
        /// <param name="relativeUriPattern">The pattern for the partial uri to append. </param>
        /// <param name="uriParameters">The parameters for this specific request. These parameters are not encoded. They must be passed as key, value pairs.</param>
        private AutoWebServiceRequest<TResponse> CreateRequest<TResponse>(HttpMethod httpMethod, string relativeUriPattern, params object[] uriParameters)
        {
            // An odd count means a key with no value. For example, ("key", key) has length 2 and
            // forms one pair, while ("key") alone would throw here.
            if (uriParameters.Length % 2 != 0)
            {
                throw new ArgumentException("Parameters must be in pairs", nameof(uriParameters));
            }

            var parameters = new List<KeyValuePair<string, object>>();

            for (int i = 0; i < uriParameters.Length; i += 2)
            {
                // Even positions are cast to string, so a non-string key throws
                // InvalidCastException. Odd positions are kept as objects, which lets bool and
                // uint values through.
                parameters.Add(new KeyValuePair<string, object>((string)uriParameters[i], uriParameters[i + 1]));
            }

            // Placeholders such as {key} in the pattern are filled from the pairs; the base URI is
            // again joined as a plain string.
            var uri = UriUtility.FromPattern(m_baseUri + relativeUriPattern, parameters);

            return DoCreateRequest<TResponse>(httpMethod, uri, m_signatureKind);
        }

        private AutoWebServiceRequest<TResponse> DoCreateRequest<TResponse>(HttpMethod httpMethod, Uri uri, SignatureKind signatureKind)
        {
            // The enum name becomes the upper-case verb, for example Put gives "PUT". The same
            // string is used as the request method and in the signature, so the two always agree.
            var method = httpMethod.ToString().ToUpperInvariant();
            var httpHeaders = new WebHeaderCollection();
            // Computed once, when the request is built, from the current access token and secret.
            // A plaintext kind ignores the URI and method, while HMAC-SHA1 signs both.
            httpHeaders["Authorization"] = CreateAuthorizationHeader(uri, method, signatureKind);

            // The settings objects are shared, not created per request, so every request from this
            // client uses the same instances.
            return new AutoWebServiceRequest<TResponse>(uri)
            {
                Settings = m_requestSettings,
                JsonInputSettings = m_jsonInputSettings,
                AdditionalHeaders = httpHeaders,
                Method = method
            };
        }

        // Maps the signature kind enum to the appropriate function to create an authorization header and create it
        private string CreateAuthorizationHeader(Uri uri, string httpMethod, SignatureKind signatureKind)
        {
            // Only the two known kinds produce a value; any other SignatureKind returns null and
            // leaves the Authorization entry null.
            switch (signatureKind)
            {
                case SignatureKind.Plaintext:
                    // The plaintext form takes only the four credentials; the URI and method are
                    // not used.
                    return OAuthUtility.CreateAuthorizationHeaderValue(ConsumerToken, ConsumerSecret, m_accessToken, m_accessSecret);
                case SignatureKind.Hmacsha1:
                    // The HMAC-SHA1 form signs the URI and the upper-case method together with the
                    // four credentials.
                    return OAuthUtility.CreateHmacSha1AuthorizationHeaderValue(uri, httpMethod, ConsumerToken, ConsumerSecret, m_accessToken, m_accessSecret);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only its member names are used, through ToString in DoCreateRequest, so adding a member
        /// here adds a new upper-case verb.
        /// </summary>
        private enum HttpMethod
        {
            Get,
            Post,
            Put,
            Delete
        }

        #endregion

    }
}
