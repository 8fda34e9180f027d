/*
 * Builds and sends the client's affiliation and event calls to the account services web API. Each
 * operation comes as a trio: a public blocking method that calls GetResponse, a public Async twin
 * that calls GetResponseAsync with the caller's cancellation token, and a private Do method that
 * both share, so the HTTP verb, path template and parameters are written once. Every Do method
 * gives CreateRequest a path template and a flat object array of alternating names and values, and
 * each name in braces in a template also appears in its array. Where a body is needed,
 * WithJsonContent attaches it to the built request. Event writes also send the client's
 * m_storefront field.
 */
namespace Lorvinix.AccountServices.V1.Client {
    public sealed partial class AccountServicesClient {
        /// <summary>
        /// Posts to groups/{sourceGroupId}/affiliation. The destinationAccountId argument is sent
        /// under the name destinationGroupId and affiliationKind under kind, so the strings in the
        /// array, not the C# parameter names, are what CreateRequest receives; renaming a parameter
        /// changes nothing on the wire, but editing a string does.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.CreateAffiliationResponse> DoCreateGroupAffiliation(int sourceGroupId, int destinationAccountId, string affiliationKind) {
            // The array is laid out as name, value pairs: sourceGroupId names the {sourceGroupId}
            // placeholder, and the destination and kind pairs are sent with it.
            return CreateRequest<Lorvinix.AccountServices.V1.Client.CreateAffiliationResponse>(HttpMethod.Post, "groups/{sourceGroupId}/affiliation",
                new object[] { "sourceGroupId", sourceGroupId, "destinationGroupId", destinationAccountId, "kind", affiliationKind });
        }
        /// <summary>
        /// Blocks on GetResponse until the POST built by DoCreateEventAffiliation completes, then
        /// returns its CreateAffiliationResponse.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.CreateAffiliationResponse CreateEventAffiliation(int sourceEventId, int destinationAccountId, string affiliationKind) {
            return DoCreateEventAffiliation(sourceEventId, destinationAccountId, affiliationKind).GetResponse();
        }
        /// <summary>
        /// Sends the same request as CreateEventAffiliation without blocking. cancellationToken
        /// defaults to none and is passed only to GetResponseAsync, the one step here that takes
        /// it.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.CreateAffiliationResponse> CreateEventAffiliationAsync(int sourceEventId, int destinationAccountId, string affiliationKind, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoCreateEventAffiliation(sourceEventId, destinationAccountId, affiliationKind).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// Unlike the group variant, this template's placeholder is {sourceId} and the target goes
        /// out as destinationId. The event and group requests therefore use different names, even
        /// though both return CreateAffiliationResponse.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.CreateAffiliationResponse> DoCreateEventAffiliation(int sourceEventId, int destinationAccountId, string affiliationKind) {
            // For example, sourceEventId 7, destinationAccountId 12 and kind "x" give the pairs
            // sourceId=7, destinationId=12, kind="x" against events/{sourceId}/affiliation.
            return CreateRequest<Lorvinix.AccountServices.V1.Client.CreateAffiliationResponse>(HttpMethod.Post, "events/{sourceId}/affiliation",
                new object[] { "sourceId", sourceEventId, "destinationId", destinationAccountId, "kind", affiliationKind });
        }

        /// <summary>
        /// Lists the affiliations of one group. start and count page the results, and
        /// affiliationKind, status and startDateTime filter them; each defaults to null.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.GetAffiliationsResponse GetGroupAffiliations(int groupId, int? start = null, int? count = null, string affiliationKind = null, string status = null, System.DateTime? startDateTime = null) {
            return DoGetGroupAffiliations(groupId, start, count, affiliationKind, status, startDateTime).GetResponse();
        }
        /// <summary>
        /// Async twin of GetGroupAffiliations with the same defaults; the token only reaches
        /// GetResponseAsync.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.GetAffiliationsResponse> GetGroupAffiliationsAsync(int groupId, int? start = null, int? count = null, string affiliationKind = null, string status = null, System.DateTime? startDateTime = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetGroupAffiliations(groupId, start, count, affiliationKind, status, startDateTime).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// groupId fills the path. The other arguments go into the array under kind, status, start,
        /// count and startDateTime.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.GetAffiliationsResponse> DoGetGroupAffiliations(int groupId, int? start = null, int? count = null, string affiliationKind = null, string status = null, System.DateTime? startDateTime = null) {
            // Null values are handed to CreateRequest unchanged, so whether an unset filter is
            // left out of the request is decided there, not here.
            return CreateRequest<Lorvinix.AccountServices.V1.Client.GetAffiliationsResponse>(HttpMethod.Get, "groups/{groupId}/affiliations",
                new object[] { "groupId", groupId, "kind", affiliationKind, "status", status, "start", start, "count", count, "startDateTime", startDateTime });
        }

        /// <summary>
        /// Lists the affiliations of one event, using the same filters and paging as
        /// GetGroupAffiliations.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.GetAffiliationsResponse GetEventAffiliations(int eventId, int? start = null, int? count = null, string affiliationKind = null, string status = null, System.DateTime? startDateTime = null) {
            return DoGetEventAffiliations(eventId, start, count, affiliationKind, status, startDateTime).GetResponse();
        }
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.GetAffiliationsResponse> GetEventAffiliationsAsync(int eventId, int? start = null, int? count = null, string affiliationKind = null, string status = null, System.DateTime? startDateTime = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetEventAffiliations(eventId, start, count, affiliationKind, status, startDateTime).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// Uses the same pair names and order as DoGetGroupAffiliations. Only the path root
        /// events/{eventId} differs, so a filter added to one list call is not picked up by the
        /// other.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.GetAffiliationsResponse> DoGetEventAffiliations(int eventId, int? start = null, int? count = null, string affiliationKind = null, string status = null, System.DateTime? startDateTime = null) {
            return CreateRequest<Lorvinix.AccountServices.V1.Client.GetAffiliationsResponse>(HttpMethod.Get, "events/{eventId}/affiliations",
                new object[] { "eventId", eventId, "kind", affiliationKind, "status", status, "start", start, "count", count, "startDateTime", startDateTime });
        }

        /// <summary>
        /// Looks up affiliations for many accounts in one call. The ids travel in the JSON body of
        /// a POST, while the filters go through CreateRequest's array.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.GetAccountAffiliationsResponse GetAccountAffiliations(System.Collections.Generic.ICollection<int> accountIds, int? start = null, int? count = null, string affiliationKind = null, string affiliationAccountKind = null, string status = null, System.DateTime? startDateTime = null) {
            return DoGetAccountAffiliations(accountIds, start, count, affiliationKind, affiliationAccountKind, status, startDateTime).GetResponse();
        }
        /// <summary>
        /// Async twin of GetAccountAffiliations; building the request and attaching the body happen
        /// before the token is used.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.GetAccountAffiliationsResponse> GetAccountAffiliationsAsync(System.Collections.Generic.ICollection<int> accountIds, int? start = null, int? count = null, string affiliationKind = null, string affiliationAccountKind = null, string status = null, System.DateTime? startDateTime = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetAccountAffiliations(accountIds, start, count, affiliationKind, affiliationAccountKind, status, startDateTime).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// The kind filter is named affiliationKind here, not kind as in the group and event lists.
        /// The affiliationAccountKind filter appears only on this call.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.GetAccountAffiliationsResponse> DoGetAccountAffiliations(System.Collections.Generic.ICollection<int> accountIds, int? start = null, int? count = null, string affiliationKind = null, string affiliationAccountKind = null, string status = null, System.DateTime? startDateTime = null) {
            // No path placeholder is used. Every pair in this array is a filter or a paging value,
            // and accountIds is left out of it on purpose of the body step below.
            var request = CreateRequest<Lorvinix.AccountServices.V1.Client.GetAccountAffiliationsResponse>(HttpMethod.Post, "affiliations",
                new object[] { "affiliationKind", affiliationKind, "affiliationAccountKind", affiliationAccountKind, "status", status, "start", start, "count", count, "startDateTime", startDateTime });
            // WithJsonContent attaches accountIds as the JSON body of the request CreateRequest
            // built and returns the request to send. No m_jsonOutputSettings argument is passed
            // here.
            return Sytato.Utility.Json.Web.JsonWebServiceRequestUtility.WithJsonContent(request, accountIds);
        }

        /// <summary>
        /// Pages affiliations between a source and a destination account, both optional. start is a
        /// plain int defaulting to 0, so it always has a value, while count stays nullable.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.GetAccountAffiliationCollectionResponse GetAccountAffiliationCollection(int? sourceId, int? destinationId, string accountKind, string status, int start = 0, int? count = null) {
            return DoGetAccountAffiliationCollection(sourceId, destinationId, accountKind, status, start, count).GetResponse();
        }
        /// <summary>
        /// Async twin of GetAccountAffiliationCollection with the same defaults.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.GetAccountAffiliationCollectionResponse> GetAccountAffiliationCollectionAsync(int? sourceId, int? destinationId, string accountKind, string status, int start = 0, int? count = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetAccountAffiliationCollection(sourceId, destinationId, accountKind, status, start, count).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// Shares the GET affiliations path with DoSearchAccountAffiliations. The two requests
        /// differ only by the q pair that search adds.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.GetAccountAffiliationCollectionResponse> DoGetAccountAffiliationCollection(int? sourceId, int? destinationId, string accountKind, string status, int start = 0, int? count = null) {
            // accountKind and status go out under the same names as the parameters. A null
            // sourceId or destinationId is passed through as null.
            return CreateRequest<Lorvinix.AccountServices.V1.Client.GetAccountAffiliationCollectionResponse>(HttpMethod.Get, "affiliations",
                new object[] { "sourceId", sourceId, "destinationId", destinationId, "accountKind", accountKind, "status", status, "start", start, "count", count });
        }

        /// <summary>
        /// Admin counterpart of GetAccountAffiliationCollection with identical parameters. It
        /// routes through DoGetAccountAffiliationAsAdminCollection and returns its own admin
        /// response type.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.GetAccountAffiliationCollectionAsAdminResponse GetAccountAffiliationCollectionAsAdmin(int? sourceId, int? destinationId, string accountKind, string status, int start = 0, int? count = null) {
            return DoGetAccountAffiliationAsAdminCollection(sourceId, destinationId, accountKind, status, start, count).GetResponse();
        }
        /// <summary>
        /// Async twin of the admin collection call, sharing its request builder.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.GetAccountAffiliationCollectionAsAdminResponse> GetAccountAffiliationCollectionAsAdminAsync(int? sourceId, int? destinationId, string accountKind, string status, int start = 0, int? count = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetAccountAffiliationAsAdminCollection(sourceId, destinationId, accountKind, status, start, count).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// Only the admin/ path prefix and the response type separate this from
        /// DoGetAccountAffiliationCollection; the six pairs are the same.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.GetAccountAffiliationCollectionAsAdminResponse> DoGetAccountAffiliationAsAdminCollection(int? sourceId, int? destinationId, string accountKind, string status, int start = 0, int? count = null) {
            return CreateRequest<Lorvinix.AccountServices.V1.Client.GetAccountAffiliationCollectionAsAdminResponse>(HttpMethod.Get, "admin/affiliations",
                new object[] { "sourceId", sourceId, "destinationId", destinationId, "accountKind", accountKind, "status", status, "start", start, "count", count });
        }

        /// <summary>
        /// Runs a text query over affiliations. query goes out as q, alongside the same source,
        /// destination, accountKind, status and paging pairs as the collection call.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.SearchAccountAffiliationsResponse SearchAccountAffiliations(string query, int? sourceId, int? destinationId, string accountKind, string status, int start = 0, int? count = null) {
            return DoSearchAccountAffiliations(query, sourceId, destinationId, accountKind, status, start, count).GetResponse();
        }
        /// <summary>
        /// Async twin of SearchAccountAffiliations.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.SearchAccountAffiliationsResponse> SearchAccountAffiliationsAsync(string query, int? sourceId, int? destinationId, string accountKind, string status, int start = 0, int? count = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoSearchAccountAffiliations(query, sourceId, destinationId, accountKind, status, start, count).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// Uses the same GET affiliations path as the collection call. A null query is passed to
        /// CreateRequest as a null q value.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.SearchAccountAffiliationsResponse> DoSearchAccountAffiliations(string query, int? sourceId, int? destinationId, string accountKind, string status, int start = 0, int? count = null) {
            return CreateRequest<Lorvinix.AccountServices.V1.Client.SearchAccountAffiliationsResponse>(HttpMethod.Get, "affiliations",
                new object[] { "q", query, "sourceId", sourceId, "destinationId", destinationId, "accountKind", accountKind, "status", status, "start", start, "count", count });
        }

        /// <summary>
        /// Removes the affiliation from one group to another. Both ids are named in the path
        /// template, so this DELETE carries no filter pairs.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.DeleteAffiliationResponse DeleteGroupAffiliation(int sourceGroupId, int destinationGroupId) {
            return DoDeleteGroupAffiliation(sourceGroupId, destinationGroupId).GetResponse();
        }
        /// <summary>
        /// Async twin of DeleteGroupAffiliation.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.DeleteAffiliationResponse> DeleteGroupAffiliationAsync(int sourceGroupId, int destinationGroupId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoDeleteGroupAffiliation(sourceGroupId, destinationGroupId).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// The destination is named destinationGroupId in both the template and the array, and no
        /// kind is sent, unlike the create request.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.DeleteAffiliationResponse> DoDeleteGroupAffiliation(int sourceGroupId, int destinationGroupId) {
            return CreateRequest<Lorvinix.AccountServices.V1.Client.DeleteAffiliationResponse>(HttpMethod.Delete, "groups/{sourceGroupId}/affiliation/{destinationGroupId}",
                new object[] { "sourceGroupId", sourceGroupId, "destinationGroupId", destinationGroupId });
        }

        /// <summary>
        /// Removes an event's affiliation with an account.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.DeleteAffiliationResponse DeleteEventAffiliation(int sourceEventId, int destinationAccountId) {
            return DoDeleteEventAffiliation(sourceEventId, destinationAccountId).GetResponse();
        }
        /// <summary>
        /// Async twin of DeleteEventAffiliation.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.DeleteAffiliationResponse> DeleteEventAffiliationAsync(int sourceEventId, int destinationAccountId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoDeleteEventAffiliation(sourceEventId, destinationAccountId).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// This template uses {sourceEventId} and {destinationAccountId}, while the event create
        /// request uses {sourceId}. Each template's brace names match its own array, so a change to
        /// one name must be made in both places within the same method.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.DeleteAffiliationResponse> DoDeleteEventAffiliation(int sourceEventId, int destinationAccountId) {
            return CreateRequest<Lorvinix.AccountServices.V1.Client.DeleteAffiliationResponse>(HttpMethod.Delete, "events/{sourceEventId}/affiliation/{destinationAccountId}",
                new object[] { "sourceEventId", sourceEventId, "destinationAccountId", destinationAccountId });
        }

        /// <summary>
        /// Asks the service for an affiliate name for accountId. kind and accountKind are sent
        /// under those same names.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.GenerateAffiliateNameResponse GenerateAffiliateName(int accountId, string kind, string accountKind) {
            return DoGenerateAffiliateName(accountId, kind, accountKind).GetResponse();
        }
        /// <summary>
        /// Async twin of GenerateAffiliateName.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.GenerateAffiliateNameResponse> GenerateAffiliateNameAsync(int accountId, string kind, string accountKind, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGenerateAffiliateName(accountId, kind, accountKind).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// A GET on accounts/{accountId}/affiliatename. accountId fills the path, and the two kind
        /// strings are passed through as given, including null.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.GenerateAffiliateNameResponse> DoGenerateAffiliateName(int accountId, string kind, string accountKind) {
            return CreateRequest<Lorvinix.AccountServices.V1.Client.GenerateAffiliateNameResponse>(HttpMethod.Get, "accounts/{accountId}/affiliatename",
                new object[] { "accountId", accountId, "kind", kind, "accountKind", accountKind });
        }

        /// <summary>
        /// Fetches one event by its numeric id.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.GetEventResponse GetEvent(int eventId) {
            return DoGetEvent(eventId).GetResponse();
        }
        /// <summary>
        /// Async twin of GetEvent.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.GetEventResponse> GetEventAsync(int eventId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetEvent(eventId).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// events/{eventId} is also the template used for update and delete, with a different verb.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.GetEventResponse> DoGetEvent(int eventId) {
            return CreateRequest<Lorvinix.AccountServices.V1.Client.GetEventResponse>(HttpMethod.Get, "events/{eventId}", new object[] { "eventId", eventId });
        }

        /// <summary>
        /// Fetches one event through the admin route; it returns the same GetEventResponse type as
        /// GetEvent.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.GetEventResponse GetEventAsAdmin(int eventId) {
            return DoGetEventAsAdmin(eventId).GetResponse();
        }
        /// <summary>
        /// Async twin of GetEventAsAdmin.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.GetEventResponse> GetEventAsAdminAsync(int eventId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetEventAsAdmin(eventId).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// Differs from DoGetEvent only by the admin/ prefix.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.GetEventResponse> DoGetEventAsAdmin(int eventId) {
            return CreateRequest<Lorvinix.AccountServices.V1.Client.GetEventResponse>(HttpMethod.Get, "admin/events/{eventId}", new object[] { "eventId", eventId });
        }

        /// <summary>
        /// Looks up an event by a token string and returns the same GetEventResponse type as
        /// GetEvent.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.GetEventResponse GetEventByToken(string token) {
            return DoGetEventByToken(token).GetResponse();
        }
        /// <summary>
        /// Async twin of GetEventByToken.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.GetEventResponse> GetEventByTokenAsync(string token, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetEventByToken(token).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// The template events/{token} has the same shape as DoGetEvent's events/{eventId}. Both
        /// resolve to events/ followed by one segment, so token "42" yields the same path as
        /// GetEvent(42).
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.GetEventResponse> DoGetEventByToken(string token) {
            return CreateRequest<Lorvinix.AccountServices.V1.Client.GetEventResponse>(HttpMethod.Get, "events/{token}", new object[] { "token", token });
        }

        /// <summary>
        /// Fetches several events by id. The ids are joined into a single ids value before the
        /// request is built.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.ListEventsResponse GetEvents(System.Collections.Generic.IEnumerable<int> ids) {
            return DoGetEvents(ids).GetResponse();
        }
        /// <summary>
        /// Async twin of the id-list GetEvents.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.ListEventsResponse> GetEventsAsync(System.Collections.Generic.IEnumerable<int> ids, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetEvents(ids).GetResponseAsync(cancellationToken);
        }
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.ListEventsResponse> DoGetEvents(System.Collections.Generic.IEnumerable<int> ids) {
            // CreateArrayParameterString turns the sequence into one string, so the request
            // carries one ids pair however many ids are given.
            string idList = CreateArrayParameterString(ids);
            return CreateRequest<Lorvinix.AccountServices.V1.Client.ListEventsResponse>(HttpMethod.Get, "events", new object[] { "ids", idList });
        }
        /// <summary>
        /// Searches events by text and optional location. A string first argument always binds to
        /// this overload, because string converts to neither IEnumerable&lt;string&gt; nor
        /// IEnumerable&lt;int&gt;. A bare null first argument fits all three GetEvents overloads
        /// and is ambiguous without a cast.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.ListEventsResponse GetEvents(string query, string eventSearchKind = null, string expirationFilterKind = null, int? searchRadiusInMiles = null, double? latitude = null, double? longitude = null, int offset = 0, int? limit = null, string startFilterKind = null) {
            return DoGetEvents(query, eventSearchKind, expirationFilterKind, searchRadiusInMiles, latitude, longitude, offset, limit, startFilterKind).GetResponse();
        }
        /// <summary>
        /// Async twin of the text-search GetEvents; cancellationToken comes last, after every
        /// optional filter.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.ListEventsResponse> GetEventsAsync(string query, string eventSearchKind = null, string expirationFilterKind = null, int? searchRadiusInMiles = null, double? latitude = null, double? longitude = null, int offset = 0, int? limit = null, string startFilterKind = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetEvents(query, eventSearchKind, expirationFilterKind, searchRadiusInMiles, latitude, longitude, offset, limit, startFilterKind).GetResponseAsync(cancellationToken);
        }
        /// <summary>
        /// searchRadiusInMiles is sent as distance. Paging here uses offset and limit, not start
        /// and count: offset is a non-null int defaulting to 0, and limit stays nullable.
        /// </summary>
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.ListEventsResponse> DoGetEvents(string query, string eventSearchKind = null, string expirationFilterKind = null, int? searchRadiusInMiles = null, double? latitude = null, double? longitude = null, int offset = 0, int? limit = null, string startFilterKind = null) {
            // latitude and longitude are separate nullable pairs, so one can be sent without the
            // other.
            return CreateRequest<Lorvinix.AccountServices.V1.Client.ListEventsResponse>(HttpMethod.Get, "events",
                new object[] { "q", query, "eventSearchKind", eventSearchKind, "expirationFilterKind", expirationFilterKind, "distance", searchRadiusInMiles, "latitude", latitude, "longitude", longitude, "offset", offset, "limit", limit, "startFilterKind", startFilterKind });
        }
        /// <summary>
        /// Lists events by relationship and location filters. Every parameter is optional, so
        /// GetEvents() with no arguments resolves to this overload, the only one that needs no
        /// argument.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.ListEventsResponse GetEvents(System.Collections.Generic.IEnumerable<string> relationships = null, string expirationFilterKind = null, int? searchRadiusInMiles = null, double? latitude = null, double? longitude = null, int offset = 0, int? limit = null, string startFilterKind = null) {
            return DoGetEvents(relationships, expirationFilterKind, searchRadiusInMiles, latitude, longitude, offset, limit, startFilterKind).GetResponse();
        }
        /// <summary>
        /// Async twin of the relationship GetEvents.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.ListEventsResponse> GetEventsAsync(System.Collections.Generic.IEnumerable<string> relationships = null, string expirationFilterKind = null, int? searchRadiusInMiles = null, double? latitude = null, double? longitude = null, int offset = 0, int? limit = null, string startFilterKind = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetEvents(relationships, expirationFilterKind, searchRadiusInMiles, latitude, longitude, offset, limit, startFilterKind).GetResponseAsync(cancellationToken);
        }
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.ListEventsResponse> DoGetEvents(System.Collections.Generic.IEnumerable<string> relationships = null, string expirationFilterKind = null, int? searchRadiusInMiles = null, double? latitude = null, double? longitude = null, int offset = 0, int? limit = null, string startFilterKind = null) {
            // The default null relationships sequence is handed straight to
            // CreateArrayParameterString, so what an unset filter becomes is decided there.
            string relationshipList = CreateArrayParameterString(relationships);
            // These pairs match the text-search overload, except that relationships takes the
            // place of q and eventSearchKind.
            return CreateRequest<Lorvinix.AccountServices.V1.Client.ListEventsResponse>(HttpMethod.Get, "events",
                new object[] { "relationships", relationshipList, "expirationFilterKind", expirationFilterKind, "distance", searchRadiusInMiles, "latitude", latitude, "longitude", longitude, "offset", offset, "limit", limit, "startFilterKind", startFilterKind });
        }

        /// <summary>
        /// Creates an event from eventDto, which is sent as the JSON body.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.CreateEventResponse CreateEvent(Lorvinix.AccountServices.V1.Client.Dtos.Events.EventDto eventDto) {
            return DoCreateEvent(eventDto).GetResponse();
        }
        /// <summary>
        /// Async twin of CreateEvent.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.CreateEventResponse> CreateEventAsync(Lorvinix.AccountServices.V1.Client.Dtos.Events.EventDto eventDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoCreateEvent(eventDto).GetResponseAsync(cancellationToken);
        }
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.CreateEventResponse> DoCreateEvent(Lorvinix.AccountServices.V1.Client.Dtos.Events.EventDto eventDto) {
            // storefront comes from the client's m_storefront field, not from the caller, so every
            // create made through one client instance carries the same storefront.
            var request = CreateRequest<Lorvinix.AccountServices.V1.Client.CreateEventResponse>(HttpMethod.Post, "events", new object[] { "storefront", m_storefront });
            // The DTO is serialised with m_jsonOutputSettings.
            return Sytato.Utility.Json.Web.JsonWebServiceRequestUtility.WithJsonContent(request, eventDto, m_jsonOutputSettings);
        }

        /// <summary>
        /// Replaces event eventId with the contents of eventDto.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.UpdateEventResponse UpdateEvent(int eventId, Lorvinix.AccountServices.V1.Client.Dtos.Events.EventDto eventDto) {
            return DoUpdateEvent(eventId, eventDto).GetResponse();
        }
        /// <summary>
        /// Async twin of UpdateEvent.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.UpdateEventResponse> UpdateEventAsync(int eventId, Lorvinix.AccountServices.V1.Client.Dtos.Events.EventDto eventDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoUpdateEvent(eventId, eventDto).GetResponseAsync(cancellationToken);
        }
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.UpdateEventResponse> DoUpdateEvent(int eventId, Lorvinix.AccountServices.V1.Client.Dtos.Events.EventDto eventDto) {
            // eventId fills the path, and m_storefront is sent alongside it as with create.
            var request = CreateRequest<Lorvinix.AccountServices.V1.Client.UpdateEventResponse>(HttpMethod.Put, "events/{eventId}", new object[] { "eventId", eventId, "storefront", m_storefront });
            // No settings argument is given here, whereas DoCreateEvent and DoUpdateEventAsAdmin
            // pass m_jsonOutputSettings.
            return Sytato.Utility.Json.Web.JsonWebServiceRequestUtility.WithJsonContent(request, eventDto);
        }

        /// <summary>
        /// Updates an event through the admin route, with the same arguments and response type as
        /// UpdateEvent.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.UpdateEventResponse UpdateEventAsAdmin(int eventId, Lorvinix.AccountServices.V1.Client.Dtos.Events.EventDto eventDto) {
            return DoUpdateEventAsAdmin(eventId, eventDto).GetResponse();
        }
        /// <summary>
        /// Async twin of UpdateEventAsAdmin.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.UpdateEventResponse> UpdateEventAsAdminAsync(int eventId, Lorvinix.AccountServices.V1.Client.Dtos.Events.EventDto eventDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoUpdateEventAsAdmin(eventId, eventDto).GetResponseAsync(cancellationToken);
        }
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.UpdateEventResponse> DoUpdateEventAsAdmin(int eventId, Lorvinix.AccountServices.V1.Client.Dtos.Events.EventDto eventDto) {
            // Same pairs as DoUpdateEvent under the admin/ prefix.
            var request = CreateRequest<Lorvinix.AccountServices.V1.Client.UpdateEventResponse>(HttpMethod.Put, "admin/events/{eventId}", new object[] { "eventId", eventId, "storefront", m_storefront });
            // Like DoCreateEvent, this attaches the body with m_jsonOutputSettings.
            return Sytato.Utility.Json.Web.JsonWebServiceRequestUtility.WithJsonContent(request, eventDto, m_jsonOutputSettings);
        }

        /// <summary>
        /// Deletes the event with the given id.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.DeleteEventResponse DeleteEvent(int eventId) {
            return DoDeleteEvent(eventId).GetResponse();
        }
        /// <summary>
        /// Async twin of DeleteEvent.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.DeleteEventResponse> DeleteEventAsync(int eventId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoDeleteEvent(eventId).GetResponseAsync(cancellationToken);
        }
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.DeleteEventResponse> DoDeleteEvent(int eventId) {
            // A DELETE on events/{eventId} that also carries m_storefront. No body is attached.
            return CreateRequest<Lorvinix.AccountServices.V1.Client.DeleteEventResponse>(HttpMethod.Delete, "events/{eventId}", new object[] { "eventId", eventId, "storefront", m_storefront });
        }

        /// <summary>
        /// Deletes an event through the admin route.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.DeleteEventResponse DeleteEventAsAdmin(int eventId) {
            return DoDeleteEventAsAdmin(eventId).GetResponse();
        }
        /// <summary>
        /// Async twin of DeleteEventAsAdmin.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.DeleteEventResponse> DeleteEventAsAdminAsync(int eventId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoDeleteEventAsAdmin(eventId).GetResponseAsync(cancellationToken);
        }
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.DeleteEventResponse> DoDeleteEventAsAdmin(int eventId) {
            // Same pairs as DoDeleteEvent under the admin/ prefix.
            return CreateRequest<Lorvinix.AccountServices.V1.Client.DeleteEventResponse>(HttpMethod.Delete, "admin/events/{eventId}", new object[] { "eventId", eventId, "storefront", m_storefront });
        }

        /// <summary>
        /// Restores a deleted event through the admin route.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.UndeleteEventResponse UndeleteEventAsAdmin(int eventId) {
            return DoUndeleteEventAsAdmin(eventId).GetResponse();
        }
        /// <summary>
        /// Async twin of UndeleteEventAsAdmin.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.UndeleteEventResponse> UndeleteEventAsAdminAsync(int eventId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoUndeleteEventAsAdmin(eventId).GetResponseAsync(cancellationToken);
        }
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.UndeleteEventResponse> DoUndeleteEventAsAdmin(int eventId) {
            // A POST to the undelete sub-path that carries eventId and m_storefront. No body is
            // attached.
            return CreateRequest<Lorvinix.AccountServices.V1.Client.UndeleteEventResponse>(HttpMethod.Post, "admin/events/{eventId}/undelete", new object[] { "eventId", eventId, "storefront", m_storefront });
        }

        /// <summary>
        /// Pages the invites of one event. start defaults to 0 and count to null.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.GetInvitesForEventResponse GetInvitesForEvent(int eventId, int start = 0, int? count = null) {
            return DoGetInvitesForEvent(eventId, start, count).GetResponse();
        }
        /// <summary>
        /// Async twin of GetInvitesForEvent.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.GetInvitesForEventResponse> GetInvitesForEventAsync(int eventId, int start = 0, int? count = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetInvitesForEvent(eventId, start, count).GetResponseAsync(cancellationToken);
        }
        private Sytato.Utility.Json.Web.AutoWebServiceRequest<Lorvinix.AccountServices.V1.Client.GetInvitesForEventResponse> DoGetInvitesForEvent(int eventId, int start = 0, int? count = null) {
            // eventId fills events/{eventId}/invites, and start and count are sent under those
            // names.
            return CreateRequest<Lorvinix.AccountServices.V1.Client.GetInvitesForEventResponse>(HttpMethod.Get, "events/{eventId}/invites", new object[] { "eventId", eventId, "start", start, "count", count });
        }

        /// <summary>
        /// Admin variant of GetInvitesForEvent with the same paging arguments. It is built by
        /// DoGetInvitesForEventAsAdmin and returns the same GetInvitesForEventResponse type.
        /// </summary>
        public Lorvinix.AccountServices.V1.Client.GetInvitesForEventResponse GetInvitesForEventAsAdmin(int eventId, int start = 0, int? count = null) {
            return DoGetInvitesForEventAsAdmin(eventId, start, count).GetResponse();
        }
        /// <summary>
        /// Async twin of GetInvitesForEventAsAdmin; the token reaches only GetResponseAsync.
        /// </summary>
        public System.Threading.Tasks.Task<Lorvinix.AccountServices.V1.Client.GetInvitesForEventResponse> GetInvitesForEventAsAdminAsync(int eventId, int start = 0, int? count = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            return DoGetInvitesForEventAsAdmin(eventId, start, count).GetResponseAsync(cancellationToken);
        }
    }
}
