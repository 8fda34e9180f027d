namespace Lorvinix.SendToKindle.Client
{
    using System;

    using Lorvinix.SendToKindle.Client.Properties;
    using Lorvinix.SendToKindle.Contracts;
    using Sytato.Utility.Json.Web;
    using Sytato.Utility.Net;

    /// <summary>
    /// Admin counterpart of SendToKindleClient: every call takes an explicit user id or job id
    /// instead of acting for the authenticated caller, and all routes sit under the admin/ prefix.
    /// </summary>
    public sealed class SendToKindleAdminClient : JsonWebServiceClientBase
    {
        /// <summary>
        /// Null means no Authorization header is sent; the string is passed through unchanged, so
        /// it must already hold the full header value.
        /// </summary>
        private readonly string m_authorizationHeader;

        /// <summary>
        /// Uses the base URI from the application settings; use the other overload to target a
        /// different service.
        /// </summary>
        public SendToKindleAdminClient(JsonWebServiceClientSettings clientSettings, string authorizationHeader = null)
            : this(Settings.Default.BaseUri, clientSettings, authorizationHeader)
        {
        }

        public SendToKindleAdminClient(Uri baseUri, JsonWebServiceClientSettings clientSettings, string authorizationHeader = null)
            : base(baseUri, clientSettings)
        {
            m_authorizationHeader = authorizationHeader;
        }

        /// <summary>
        ///     Adds or updates the specified users email address as the Kindle destination aka when the SendToKindleAdminClient opens a resouces on the user's Kindle, 
        ///     they're emailed by this address.
        /// </summary>
        /// <param name="email">
        ///     The email address of the user's Kindle device (or card).
        /// </param>
        /// <returns>
        ///     The response of the request.
        /// </returns>
        public KindleLinkAccountResponse LinkAccount(int userId, string email)
        {
            // Null and empty are rejected here so a bad address fails locally with an argument
            // exception instead of reaching the service.
            if (email == null)
                throw new ArgumentNullException("email");
            if (email.Length == 0)
                throw new ArgumentException("email must not be empty.", "email");

            var requestDto = new EmailDto
            {
                Email = email
            };

            // The same admin/accounts/{userId} route serves link (POST), unlink (DELETE) and read
            // (GET), so only the HTTP method tells them apart.
            var webRequest = CreateRequest<KindleLinkAccountResponse>("admin/accounts/{userId}", new
            {
                userId
            }).WithPostMethod().WithJsonContent(requestDto);

            return webRequest.GetResponse();
        }

        /// <summary>
        ///     Removes the email address (and thus the Kindle account) for the specified user.
        ///     This is the inverse of LinkAccount(int, string).
        /// </summary>
        /// <returns>
        ///     The response of the request.
        /// </returns>
        public KindleUnlinkAccountResponse UnlinkAccount(int userId)
        {
            var webRequest = CreateRequest<KindleUnlinkAccountResponse>("admin/accounts/{userId}", new
            {
                userId
            }).WithDeleteMethod();

            return webRequest.GetResponse();
        }

        /// <summary>
        ///     Gets the specified user's Kindle settings, like the email that the
        ///     jobs will be sent to.
        /// </summary>
        /// <returns>
        ///     The user's account as a dto. Returns a NotFound response if the
        ///     user has never linked to the send to kindle service.
        /// </returns>
        public KindleAccountResponse GetAccount(int userId)
        {
            var webRequest = CreateRequest<KindleAccountResponse>("admin/accounts/{userId}", new
            {
                userId
            });

            return webRequest.GetResponse();
        }

        /// <summary>
        ///     Gets the specified user's past Kindle accounts.
        /// </summary>
        /// <returns>
        ///     The user's past accounts as a collection dto.
        /// </returns>
        public KindleAccountListResponse GetPastAccounts(int userId)
        {
            // Past accounts come from a separate route, so GetAccount only ever returns the
            // current link.
            var webRequest = CreateRequest<KindleAccountListResponse>("admin/pastaccounts/{userId}", new
            {
                userId
            });

            return webRequest.GetResponse();
        }

        /// <summary>
        /// The state is not checked, so a null or empty value goes to the service as it is; any
        /// validation happens on the server.
        /// </summary>
        public KindleJobResponse GetJobByState(string state)
        {
            var webRequest = CreateRequest<KindleJobResponse>("admin/jobs?state={state}", new
            {
                state
            });

            return webRequest.GetResponse();
        }

        /// <summary>
        /// Only the job id is checked; the new state goes into the PUT body unvalidated, and
        /// invalid values come back as BadRequest.
        /// </summary>
        public KindleJobStateChangeResponse ChangeJobState(string jobId, string state)
        {
            if (jobId == null)
                throw new ArgumentNullException("jobId");
            if (jobId.Length == 0)
                throw new ArgumentException("jobId must not be empty.", "jobId");

            var requestDto = new JobStateDto
            {
                State = state
            };

            var webRequest = CreateRequest<KindleJobStateChangeResponse>("admin/jobs/{id}/state", new
            {
                id = jobId
            }).WithPutMethod().WithJsonContent(requestDto);

            return webRequest.GetResponse();
        }

        /// <summary>
        ///     Sets the given job as failed, with the associated error message.
        /// </summary>
        /// <param name="jobId">
        ///     The id of the job that's been failed.
        /// </param>
        /// <param name="errorMessage">
        ///     The error message to log to the job.
        /// </param>
        public KindleJobStateChangeResponse SetJobAsFailed(string jobId, string errorMessage)
        {
            if (jobId == null)
                throw new ArgumentNullException("jobId");
            if (jobId.Length == 0)
                throw new ArgumentException("jobId must not be empty.", "jobId");
            // The error message is required because it is the only payload of the failed request
            // and is logged against the job.
            if (errorMessage == null)
                throw new ArgumentNullException("errorMessage");
            if (errorMessage.Length == 0)
                throw new ArgumentException("errorMessage must not be empty.", "errorMessage");

            var requestDto = new ServiceErrorDto
            {
                Error = errorMessage
            };

            var webRequest = CreateRequest<KindleJobStateChangeResponse>("admin/jobs/{jobId}/failed", new
            {
                jobId
            }).WithPutMethod().WithJsonContent(requestDto);
            
            return webRequest.GetResponse();
        }
        
        /// <summary>
        /// Runs for every request this client creates, so all admin calls carry the auth version
        /// header and, when supplied, the Authorization header.
        /// </summary>
        protected override void OnRequestCreated(WebServiceRequestBase request)
        {
            var headers = new System.Net.WebHeaderCollection
            {
                { "x-lorvinix-auth-version", "1.0" }
            };

            // Without this header the service decides the outcome; the client does not refuse the
            // call.
            if (m_authorizationHeader != null)
                headers["Authorization"] = m_authorizationHeader;

            request.WithAdditionalHeaders(headers);
        }
        
        /// <summary>
        /// Each response class lists only the statuses this call expects; a property is populated
        /// only when the service answers with that status.
        /// </summary>
        public sealed class KindleLinkAccountResponse : LorvinixAuthenticationWebServiceResponse
        {
            public bool NoContent { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
        }

        public sealed class KindleUnlinkAccountResponse : LorvinixAuthenticationWebServiceResponse
        {
            public bool NoContent { get; set; }
            public bool NotFound { get; set; }
        }

        public sealed class KindleAccountResponse : LorvinixAuthenticationWebServiceResponse
        {
            public AccountDto Ok { get; set; }
            public bool NotFound { get; set; }
        }

        public sealed class KindleAccountListResponse : LorvinixAuthenticationWebServiceResponse
        {
            public AccountCollectionDto Ok { get; set; }
        }

        public sealed class KindleJobResponse : LorvinixAuthenticationWebServiceResponse
        {
            public bool NoContent { get; set; }
            public JobDto Ok { get; set; }
        }

        /// <summary>
        /// Shared by ChangeJobState and SetJobAsFailed, so both report unknown jobs as NotFound and
        /// rejected input as BadRequest.
        /// </summary>
        public sealed class KindleJobStateChangeResponse : LorvinixAuthenticationWebServiceResponse
        {
            public bool NoContent { get; set; }
            public bool NotFound { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
        }
    }
}
