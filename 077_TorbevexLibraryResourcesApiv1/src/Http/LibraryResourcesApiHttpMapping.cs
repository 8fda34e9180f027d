/*
 * Describes how each of the 23 operations of the resources API travels over HTTP. Each field is a
 * Facility.Core method mapping that ties one operation's request and response DTO types to a verb,
 * a route, the way request data is carried, and the status code whose body becomes the response
 * DTO. Every field is assembled with a Builder object initializer and finished by Build() when the
 * class is first initialized; nothing here sends or receives anything itself. All mappings but
 * GetResourceUpgradePositionsMapping post the whole request DTO as the body; that one uses GET and
 * carries three strings as URI parameters.
 */
#nullable enable
#pragma warning disable CS0618
namespace Torbevex.LibraryResourcesApi.v1.Http
{
	/// <summary>
	/// Maps LibraryResourcesApi to HTTP.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public static class LibraryResourcesApiHttpMapping
	{
		/// <summary>
		/// The HTTP mapping for the GetResourceBatch method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetResourceBatchRequestDto, GetResourceBatchResponseDto> GetResourceBatchMapping = new global::Facility.Core.Http.HttpMethodMapping<GetResourceBatchRequestDto, GetResourceBatchResponseDto>.Builder
		{
			// POST with RequestBodyType set means the entire GetResourceBatchRequestDto is the
			// body. There is no GetUriParameters delegate, so nothing from the request goes into
			// the URI; sending a field through the URI would need both delegates, as in the GET
			// mapping further down.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/get",
			RequestBodyType = typeof(GetResourceBatchRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetResourceBatchResponseDto>.Builder
			{
				// The single response mapping reads only a 200 reply, and reads its body as
				// GetResourceBatchResponseDto. A reply with any other status matches no entry in
				// this ResponseMappings list.
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetResourceBatchResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetArticleBatch method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetArticleBatchRequestDto, GetArticleBatchResponseDto> GetArticleBatchMapping = new global::Facility.Core.Http.HttpMethodMapping<GetArticleBatchRequestDto, GetArticleBatchResponseDto>.Builder
		{
			// This route sits under /resources/articles, beside the nearby route below. Each verb
			// and path pair must stay distinct from every other mapping, or two operations would
			// share one endpoint.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/articles/get",
			RequestBodyType = typeof(GetArticleBatchRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetArticleBatchResponseDto>.Builder
			{
				// A further status code would need another Builder entry in ResponseMappings, each
				// entry with its own body type.
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetArticleBatchResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetNearbyArticles method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetNearbyArticlesRequestDto, GetNearbyArticlesResponseDto> GetNearbyArticlesMapping = new global::Facility.Core.Http.HttpMethodMapping<GetNearbyArticlesRequestDto, GetNearbyArticlesResponseDto>.Builder
		{
			// This lookup also uses POST, and the path carries no parameters, so all of the
			// request DTO's data travels in the body.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/articles/nearby",
			RequestBodyType = typeof(GetNearbyArticlesRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetNearbyArticlesResponseDto>.Builder
			{
				// ResponseBodyType names the same DTO as the generic argument, so the body is read
				// straight into the response type that the mapping returns.
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetNearbyArticlesResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetContentsEntryBatch method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetContentsEntryBatchRequestDto, GetContentsEntryBatchResponseDto> GetContentsEntryBatchMapping = new global::Facility.Core.Http.HttpMethodMapping<GetContentsEntryBatchRequestDto, GetContentsEntryBatchResponseDto>.Builder
		{
			// The contents-entry routes mirror the article routes: a /get route and a /nearby
			// route under /resources/contentsentries.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/contentsentries/get",
			RequestBodyType = typeof(GetContentsEntryBatchRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetContentsEntryBatchResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetContentsEntryBatchResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetNearbyContentsEntries method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetNearbyContentsEntriesRequestDto, GetNearbyContentsEntriesResponseDto> GetNearbyContentsEntriesMapping = new global::Facility.Core.Http.HttpMethodMapping<GetNearbyContentsEntriesRequestDto, GetNearbyContentsEntriesResponseDto>.Builder
		{
			// This is the sibling of the contents-entry /get route. Swapping the two paths would
			// send each request DTO to the other operation's endpoint.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/contentsentries/nearby",
			RequestBodyType = typeof(GetNearbyContentsEntriesRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetNearbyContentsEntriesResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetNearbyContentsEntriesResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetPositionBatch method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetPositionBatchRequestDto, GetPositionBatchResponseDto> GetPositionBatchMapping = new global::Facility.Core.Http.HttpMethodMapping<GetPositionBatchRequestDto, GetPositionBatchResponseDto>.Builder
		{
			// The Path string is the wire contract, so editing it moves the endpoint for every
			// caller that uses this mapping.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/positions/get",
			RequestBodyType = typeof(GetPositionBatchRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetPositionBatchResponseDto>.Builder
			{
				// As with every mapping here, 200 is the only mapped status.
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetPositionBatchResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetTextRangeBatch method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetTextRangeBatchRequestDto, GetTextRangeBatchResponseDto> GetTextRangeBatchMapping = new global::Facility.Core.Http.HttpMethodMapping<GetTextRangeBatchRequestDto, GetTextRangeBatchResponseDto>.Builder
		{
			// The /get, /transform and /wordnumbers routes share the /resources/textranges prefix
			// and differ only in their last segment.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/textranges/get",
			RequestBodyType = typeof(GetTextRangeBatchRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetTextRangeBatchResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetTextRangeBatchResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the TransformTextRanges method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<TransformTextRangesRequestDto, TransformTextRangesResponseDto> TransformTextRangesMapping = new global::Facility.Core.Http.HttpMethodMapping<TransformTextRangesRequestDto, TransformTextRangesResponseDto>.Builder
		{
			// TransformTextRanges computes a result rather than fetching one, yet it uses the same
			// POST-with-body shape as the lookups.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/textranges/transform",
			RequestBodyType = typeof(TransformTextRangesRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<TransformTextRangesResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(TransformTextRangesResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetTextRangesForWordNumbers method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetTextRangesForWordNumbersRequestDto, GetTextRangesForWordNumbersResponseDto> GetTextRangesForWordNumbersMapping = new global::Facility.Core.Http.HttpMethodMapping<GetTextRangesForWordNumbersRequestDto, GetTextRangesForWordNumbersResponseDto>.Builder
		{
			// The last segment is "wordnumbers", not the full operation name, because routes here
			// are literal strings and are not derived from method names.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/textranges/wordnumbers",
			RequestBodyType = typeof(GetTextRangesForWordNumbersRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetTextRangesForWordNumbersResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetTextRangesForWordNumbersResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetMilestoneBatch method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetMilestoneBatchRequestDto, GetMilestoneBatchResponseDto> GetMilestoneBatchMapping = new global::Facility.Core.Http.HttpMethodMapping<GetMilestoneBatchRequestDto, GetMilestoneBatchResponseDto>.Builder
		{
			// Five POST endpoints share the /resources/milestones prefix: get, intersecting, best,
			// matching and nearby.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/milestones/get",
			RequestBodyType = typeof(GetMilestoneBatchRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetMilestoneBatchResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetMilestoneBatchResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetIntersectingMilestones method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetIntersectingMilestonesRequestDto, GetIntersectingMilestonesResponseDto> GetIntersectingMilestonesMapping = new global::Facility.Core.Http.HttpMethodMapping<GetIntersectingMilestonesRequestDto, GetIntersectingMilestonesResponseDto>.Builder
		{
			// Only the path separates this mapping from the other milestone mappings, since all
			// five share the verb and the response shape.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/milestones/intersecting",
			RequestBodyType = typeof(GetIntersectingMilestonesRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetIntersectingMilestonesResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetIntersectingMilestonesResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetBestMilestones method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetBestMilestonesRequestDto, GetBestMilestonesResponseDto> GetBestMilestonesMapping = new global::Facility.Core.Http.HttpMethodMapping<GetBestMilestonesRequestDto, GetBestMilestonesResponseDto>.Builder
		{
			// The best-milestones route follows the same body-only POST pattern.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/milestones/best",
			RequestBodyType = typeof(GetBestMilestonesRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetBestMilestonesResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetBestMilestonesResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetMatchingMilestones method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetMatchingMilestonesRequestDto, GetMatchingMilestonesResponseDto> GetMatchingMilestonesMapping = new global::Facility.Core.Http.HttpMethodMapping<GetMatchingMilestonesRequestDto, GetMatchingMilestonesResponseDto>.Builder
		{
			// The request DTO for matching milestones goes in the body, like the others under this
			// prefix.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/milestones/matching",
			RequestBodyType = typeof(GetMatchingMilestonesRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetMatchingMilestonesResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetMatchingMilestonesResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetNearbyMilestones method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetNearbyMilestonesRequestDto, GetNearbyMilestonesResponseDto> GetNearbyMilestonesMapping = new global::Facility.Core.Http.HttpMethodMapping<GetNearbyMilestonesRequestDto, GetNearbyMilestonesResponseDto>.Builder
		{
			// This is the last of the milestone routes; it shares the /nearby suffix with the
			// article and contents-entry routes but not their prefix.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/milestones/nearby",
			RequestBodyType = typeof(GetNearbyMilestonesRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetNearbyMilestonesResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetNearbyMilestonesResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetBaggageBatch method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetBaggageBatchRequestDto, GetBaggageBatchResponseDto> GetBaggageBatchMapping = new global::Facility.Core.Http.HttpMethodMapping<GetBaggageBatchRequestDto, GetBaggageBatchResponseDto>.Builder
		{
			// The baggage route follows the same /get convention as the other batch lookups.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/baggage/get",
			RequestBodyType = typeof(GetBaggageBatchRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetBaggageBatchResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetBaggageBatchResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetContentUnits method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetContentUnitsRequestDto, GetContentUnitsResponseDto> GetContentUnitsMapping = new global::Facility.Core.Http.HttpMethodMapping<GetContentUnitsRequestDto, GetContentUnitsResponseDto>.Builder
		{
			// Unlike its neighbours, "/resources/contentunits" has no action segment after the
			// collection name.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/contentunits",
			RequestBodyType = typeof(GetContentUnitsRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetContentUnitsResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetContentUnitsResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetLatestResourceVersions method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetLatestResourceVersionsRequestDto, GetLatestResourceVersionsResponseDto> GetLatestResourceVersionsMapping = new global::Facility.Core.Http.HttpMethodMapping<GetLatestResourceVersionsRequestDto, GetLatestResourceVersionsResponseDto>.Builder
		{
			// Latest versions are fetched by POST with a body. The related upgrade-positions
			// mapping below switches to GET.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/versions/latest",
			RequestBodyType = typeof(GetLatestResourceVersionsRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetLatestResourceVersionsResponseDto>.Builder
			{
				// The response body is read as GetLatestResourceVersionsResponseDto on a 200
				// reply.
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetLatestResourceVersionsResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetResourceUpgradePositions method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetResourceUpgradePositionsRequestDto, GetResourceUpgradePositionsResponseDto> GetResourceUpgradePositionsMapping = new global::Facility.Core.Http.HttpMethodMapping<GetResourceUpgradePositionsRequestDto, GetResourceUpgradePositionsResponseDto>.Builder
		{
			// GET with no RequestBodyType means nothing is serialized into a request body. The
			// DTO's data travels only through the three URI parameters listed next, so a field
			// added to GetResourceUpgradePositionsRequestDto without a key here would not be sent.
			HttpMethod = global::System.Net.Http.HttpMethod.Get,
			Path = "/resources/upgrades/positions",
			GetUriParameters = (request) => new global::System.Collections.Generic.Dictionary<string, string>
			{
				// Builds the outgoing parameter map. The Path has no placeholders, so these keys
				// become query parameters: ResourceId "A", OldVersion "3" and NewVersion "5" give
				// res=A, old=3 and new=5. The keys must match the three read back in
				// SetUriParameters.
				["res"] = request.ResourceId,
				["old"] = request.OldVersion,
				["new"] = request.NewVersion,
			},
			SetUriParameters = (request, parameters) =>
			{
				// Rebuilds the request from the received parameters. TryGetValue leaves x_res null
				// when "res" is absent, so a missing key yields a null property rather than an
				// exception.
				parameters.TryGetValue("res", out string x_res);
				// The assignment runs even when the key was missing, so in that case any
				// ResourceId already on the incoming request is replaced by null.
				request.ResourceId = x_res;
				// "old" and "new" follow the same pattern. For example, a query of res=A&new=5
				// gives ResourceId "A", OldVersion null and NewVersion "5".
				parameters.TryGetValue("old", out string x_old);
				request.OldVersion = x_old;
				parameters.TryGetValue("new", out string x_new);
				request.NewVersion = x_new;
				// Returns the same instance it was given, after setting all three properties in
				// place; no new DTO is created.
				return request;
			},
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetResourceUpgradePositionsResponseDto>.Builder
			{
				// Only the request side moved to the URI; the response still arrives as a body
				// read into GetResourceUpgradePositionsResponseDto.
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetResourceUpgradePositionsResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetReferenceEntityBatch method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetReferenceEntityBatchRequestDto, GetReferenceEntityBatchResponseDto> GetReferenceEntityBatchMapping = new global::Facility.Core.Http.HttpMethodMapping<GetReferenceEntityBatchRequestDto, GetReferenceEntityBatchResponseDto>.Builder
		{
			// The reference-entity routes are /get here and /find below, both under
			// /resources/refentities.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/refentities/get",
			RequestBodyType = typeof(GetReferenceEntityBatchRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetReferenceEntityBatchResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetReferenceEntityBatchResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the FindReferenceEntities method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<FindReferenceEntitiesRequestDto, FindReferenceEntitiesResponseDto> FindReferenceEntitiesMapping = new global::Facility.Core.Http.HttpMethodMapping<FindReferenceEntitiesRequestDto, FindReferenceEntitiesResponseDto>.Builder
		{
			// Find also uses POST, so its search input is in the body and not in the query string.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/resources/refentities/find",
			RequestBodyType = typeof(FindReferenceEntitiesRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<FindReferenceEntitiesResponseDto>.Builder
			{
				// The response body is FindReferenceEntitiesResponseDto on a 200 reply.
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(FindReferenceEntitiesResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetReverseInterlinearTextAlignment method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetReverseInterlinearTextAlignmentRequestDto, GetReverseInterlinearTextAlignmentResponseDto> GetReverseInterlinearTextAlignmentMapping = new global::Facility.Core.Http.HttpMethodMapping<GetReverseInterlinearTextAlignmentRequestDto, GetReverseInterlinearTextAlignmentResponseDto>.Builder
		{
			// This is one of three routes outside the /resources prefix; it starts at
			// /reverseinterlinears.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/reverseinterlinears/textalignment",
			RequestBodyType = typeof(GetReverseInterlinearTextAlignmentRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetReverseInterlinearTextAlignmentResponseDto>.Builder
			{
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetReverseInterlinearTextAlignmentResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetPronunciationsResources method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetPronunciationsResourcesRequestDto, GetPronunciationsResourcesResponseDto> GetPronunciationsResourcesMapping = new global::Facility.Core.Http.HttpMethodMapping<GetPronunciationsResourcesRequestDto, GetPronunciationsResourcesResponseDto>.Builder
		{
			// The pronunciation routes start at /pronunciations: /resources here and /list below,
			// both POST.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/pronunciations/resources",
			RequestBodyType = typeof(GetPronunciationsResourcesRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetPronunciationsResourcesResponseDto>.Builder
			{
				// A 200 reply is read as GetPronunciationsResourcesResponseDto.
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetPronunciationsResourcesResponseDto),
			}.Build() },
		}.Build();

		/// <summary>
		/// The HTTP mapping for the GetPronunciations method.
		/// </summary>
		public static readonly global::Facility.Core.Http.HttpMethodMapping<GetPronunciationsRequestDto, GetPronunciationsResponseDto> GetPronunciationsMapping = new global::Facility.Core.Http.HttpMethodMapping<GetPronunciationsRequestDto, GetPronunciationsResponseDto>.Builder
		{
			// Like every mapping except the upgrade-positions one, this has a body-typed request
			// and a single 200 response.
			HttpMethod = global::System.Net.Http.HttpMethod.Post,
			Path = "/pronunciations/list",
			RequestBodyType = typeof(GetPronunciationsRequestDto),
			ResponseMappings = { new global::Facility.Core.Http.HttpResponseMapping<GetPronunciationsResponseDto>.Builder
			{
				// This is the last field in the class, so a new operation needs a new field added
				// in this same shape, with a verb and path pair that no other mapping uses.
				StatusCode = global::System.Net.HttpStatusCode.OK,
				ResponseBodyType = typeof(GetPronunciationsResponseDto),
			}.Build() },
		}.Build();
	}
}
