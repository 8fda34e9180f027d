namespace Lorvinix.SendToKindle.Client
{
    using System;
    using System.Net;

    using Lorvinix.SendToKindle.Client.Properties;
    using Lorvinix.SendToKindle.Contracts;
    using Sytato.Utility.Json.Web;
    using Sytato.Utility.Net;

    /// <summary>
    /// Acts for the user named by the Authorization header; account routes take no user id, so the
    /// identity comes only from that header.
    /// </summary>
    public sealed class SendToKindleClient : JsonWebServiceClientBase, ISendToKindleClient
    {
        /// <summary>
        /// Null means requests go out without an Authorization header; the value is sent exactly as
        /// given.
        /// </summary>
        private readonly string m_authorizationHeader;

        public SendToKindleClient(JsonWebServiceClientSettings clientSettings, string authorizationHeader = null)
            : this(Settings.Default.BaseUri, clientSettings, authorizationHeader)
        {
        }

        public SendToKindleClient(Uri baseUri, JsonWebServiceClientSettings clientSettings, string authorizationHeader = null)
            : base(baseUri, clientSettings)
        {
            m_authorizationHeader = authorizationHeader;
        }

        /// <summary>
        ///     Creates a job for the given resource.
        /// </summary>
        /// <param name="resourceId">
        ///     The Lorvinix resource id that maps to the Kindle content you're interested in sending.
        /// </param>
        /// <returns>
        ///     The response of the request.
        /// </returns>
        public CreateJobResponse CreateJob(string resourceId)
        {
            if (resourceId == null)
                throw new ArgumentNullException("resourceId");

            if (resourceId.Length == 0)
                throw new ArgumentException("resourceId must not be empty.", "resourceId");

            // Colons in the resource id become '$' before sending, for example "A:B" goes as
            // "A$B". CreateJob, GetLatestJob and CheckKindleAvailability all apply this, so keep
            // them in step if the mapping changes.
            var requestDto = new ResourceIdDto
            {
                ResourceId = resourceId.Replace(':', '$')
            };
            
            // The job is created for the authenticated user; the body holds only the mapped
            // resource id.
            var webRequest = CreateRequest<CreateJobResponse>("jobs").
                                    WithPostMethod().WithJsonContent(requestDto);

            return webRequest.GetResponse();
        }

        /// <summary>
        ///     Gets the job with the corresponding id.
        /// </summary>
        /// <param name="jobId">
        ///     The id of an existing job.
        /// </param>
        /// <returns>
        ///     The response of the request.
        /// </returns>
        public JobResponse GetJob(string jobId)
        {
            if (jobId == null)
                throw new ArgumentNullException("jobId");

            if (jobId.Length == 0)
                throw new ArgumentException("jobId must not be empty.", "jobId");

            // Unlike the resource-id methods, the job id is sent unchanged because it comes from
            // the service's own JobDto.
            var webRequest = CreateRequest<JobResponse>("jobs/{jobId}", new
            {
                jobId
            });

            return webRequest.GetResponse();
        }

        /// <summary>
        ///     Gets the lastest job completed job made by the current authenticated user for the given resource.
        /// </summary>
        /// <param name="resourceId">
        ///     The id that corresponds to the resource for which a job is made.
        /// </param>
        /// <returns>
        ///     The response of the request.
        /// </returns>
        public GetLatestJobResponse GetLatestJob(string resourceId)
        {
            if (resourceId == null)
                throw new ArgumentNullException("resourceId");

            if (resourceId.Length == 0)
                throw new ArgumentException("resourceId must not be empty.", "resourceId");
            
            // The resource id goes in the query string, so it is mapped the same way as in
            // CreateJob; otherwise jobs created by CreateJob would not match.
            var webRequest = CreateRequest<GetLatestJobResponse>("jobs?resourceId={resourceId}", new
            {
                resourceId = resourceId.Replace(':', '$')
            });

            return webRequest.GetResponse();
        }

        /// <summary>
        ///     Checks whether an equivalent Kindle resource exists for the given resource.
        /// </summary>
        /// <param name="resourceId">
        ///     The id of the resource to check availability for.
        /// </param>
        /// <returns>
        ///     Returns NoContent if a corresponding Kindle version of the resource is available.
        ///     Returns NotFound(404) if no corresponding Kindle version is available.
        ///     Returns BadRequest(400) if the given Lorvinix resource id is malformed.
        /// </returns>
        public KindleAvailabilityResponse CheckKindleAvailability(string resourceId)
        {
            if (resourceId == null)
                throw new ArgumentNullException("resourceId");

            if (resourceId.Length == 0)
                throw new ArgumentException("resourceId must not be empty.", "resourceId");

            // This route starts with '/', unlike the other relative routes here, so it may resolve
            // against the host root rather than under the base URI's path.
            var webRequest = CreateRequest<KindleAvailabilityResponse>("/availableresources/{resourceId}", new
            {
                resourceId = resourceId.Replace(':', '$')
            });

            return webRequest.GetResponse();
        }

        /// <summary>
        ///     Adds or updates the specified users email address as the Kindle destination aka when the SendToKindleClient opens a resouces on the user's Kindle, 
        ///     they're emailed by this address.
        /// </summary>
        /// <param name="email">
        ///     The email address of the user's Kindle device (or card).
        /// </param>
        /// <returns>
        ///     The response of the request.
        /// </returns>
        public KindleLinkAccountResponse LinkAccount(string email)
        {
            if (email == null)
                throw new ArgumentNullException("email");
            if (email.Length == 0)
                throw new ArgumentException("email must not be empty.", "email");

            var requestDto = new EmailDto
            {
                Email = email
            };

            // The user is identified only by the Authorization header; the body carries nothing
            // but the e-mail address.
            var webRequest = CreateRequest<KindleLinkAccountResponse>("account").
                WithPostMethod().WithJsonContent(requestDto);

            return webRequest.GetResponse();
        }

        /// <summary>
        ///     Removes the email address (and thus the Kindle account) for the authenticated user.
        ///     This is the inverse of LinkAccount(string).
        /// </summary>
        /// <returns>
        ///     The response of the request.
        /// </returns>
        public KindleUnlinkAccountResponse UnlinkAccount()
        {
            // No body is sent: the account to remove is the authenticated user's.
            var webRequest = CreateRequest<KindleUnlinkAccountResponse>("account").
                WithDeleteMethod();

            return webRequest.GetResponse();
        }

        /// <summary>
        ///     Gets the authenticated user's Kindle settings, like the email that the
        ///     jobs will be sent to.
        /// </summary>
        /// <returns>
        ///     The authenticated user's account as a dto. Returns a NotFound response if the
        ///     authenticated user has never linked to the send to kindle service.
        /// </returns>
        public KindleAccountResponse GetAccount()
        {
            var webRequest = CreateRequest<KindleAccountResponse>("account");

            return webRequest.GetResponse();
        }

        /// <summary>
        /// Same header set as the admin client: the auth version header always, and Authorization
        /// only when a value was given.
        /// </summary>
        protected override void OnRequestCreated(WebServiceRequestBase request)
        {
            var headers = new WebHeaderCollection
            {
                { "x-lorvinix-auth-version", "1.0" }
            };

            if (m_authorizationHeader != null)
                headers["Authorization"] = m_authorizationHeader;

            request.WithAdditionalHeaders(headers);
        }

        public sealed class CreateJobResponse : LorvinixAuthenticationWebServiceResponse
        {
            public JobDto Ok { get; set; }
            public bool NotFound { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
        }

        public sealed class JobResponse : LorvinixAuthenticationWebServiceResponse
        {
            public JobDto Ok { get; set; }
            public bool NotFound { get; set; }
        }

        /// <summary>
        /// Reports three ways for no job to be found: NoContent with no body, and NotFound or
        /// BadRequest with an error dto.
        /// </summary>
        public sealed class GetLatestJobResponse : LorvinixAuthenticationWebServiceResponse
        {
            /// <summary>
            ///     The job dto.
            /// </summary>
            public JobDto Ok { get; set; }

            /// <summary>
            ///     Returned if no job requests currently exist.
            /// </summary>
            public bool NoContent { get; set; }

            /// <summary>
            ///     Returned if no recent completed job for the resource exists.
            /// </summary>
            public ServiceErrorDto NotFound { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
        }

        /// <summary>
        ///     Response returned when checking for Kindle availability.
        /// </summary>
        public sealed class KindleAvailabilityResponse : LorvinixAuthenticationWebServiceResponse
        {
            public bool NoContent { get; set; }
            /// <summary>
            /// NotFound carries an error dto here, while several other responses report it as a
            /// plain flag.
            /// </summary>
            public ServiceErrorDto NotFound { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
        }

        public sealed class KindleLinkAccountResponse : LorvinixAuthenticationWebServiceResponse
        {
            public bool NoContent { get; set; }
            public bool NotFound { get; set; }
            public ServiceErrorDto BadRequest { get; set; }
        }

        /// <summary>
        /// Unlike the admin unlink response, NotFound here is an error dto, not a bool.
        /// </summary>
        public sealed class KindleUnlinkAccountResponse : LorvinixAuthenticationWebServiceResponse
        {
            public bool NoContent { get; set; }
            public ServiceErrorDto NotFound { get; set; }
        }

        public sealed class KindleAccountResponse : LorvinixAuthenticationWebServiceResponse
        {
            public AccountDto Ok { get; set; }
            public bool NotFound { get; set; }
        }
    }
}
