using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.GuidedLearningApi.Sync.v1.Http
{
	/// <summary>
	/// The HTTP mapping of the guided learning sync API: every method is a POST of its request DTO to its path, answered
	/// with 200 and the response DTO. HttpClientGuidedLearningSyncApi and GuidedLearningSyncApiHttpHandler both use it.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public static class GuidedLearningSyncApiHttpMapping
	{
		public static readonly HttpMethodMapping<GetSyncServerInfoRequestDto, GetSyncServerInfoResponseDto> GetSyncServerInfoMapping = new HttpMethodMapping<GetSyncServerInfoRequestDto, GetSyncServerInfoResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/server",
			RequestBodyType = typeof(GetSyncServerInfoRequestDto),
			ResponseMappings = { new HttpResponseMapping<GetSyncServerInfoResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(GetSyncServerInfoResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<CreatePlansRequestDto, CreatePlansResponseDto> CreatePlansMapping = new HttpMethodMapping<CreatePlansRequestDto, CreatePlansResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/plans/create",
			RequestBodyType = typeof(CreatePlansRequestDto),
			ResponseMappings = { new HttpResponseMapping<CreatePlansResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(CreatePlansResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<SyncUpRequestDto, SyncUpResponseDto> SyncUpMapping = new HttpMethodMapping<SyncUpRequestDto, SyncUpResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/up",
			RequestBodyType = typeof(SyncUpRequestDto),
			ResponseMappings = { new HttpResponseMapping<SyncUpResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(SyncUpResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<SyncDownRequestDto, SyncDownResponseDto> SyncDownMapping = new HttpMethodMapping<SyncDownRequestDto, SyncDownResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/down",
			RequestBodyType = typeof(SyncDownRequestDto),
			ResponseMappings = { new HttpResponseMapping<SyncDownResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(SyncDownResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<GetSyncItemsRequestDto, GetSyncItemsResponseDto> GetSyncItemsMapping = new HttpMethodMapping<GetSyncItemsRequestDto, GetSyncItemsResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/sync/items/get",
			RequestBodyType = typeof(GetSyncItemsRequestDto),
			ResponseMappings = { new HttpResponseMapping<GetSyncItemsResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(GetSyncItemsResponseDto) }.Build() },
		}.Build();
	}

	/// <summary>
	/// The guided learning sync API over HTTP.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class HttpClientGuidedLearningSyncApi : HttpClientService, IGuidedLearningSyncApi
	{
		public HttpClientGuidedLearningSyncApi(HttpClientServiceSettings settings = null)
			: base(settings, new Uri("https://guidedlearningapi.example/sync/v1"))
		{
		}

		public Task<ServiceResult<GetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(GetSyncServerInfoRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(GuidedLearningSyncApiHttpMapping.GetSyncServerInfoMapping, request, cancellationToken);

		public Task<ServiceResult<CreatePlansResponseDto>> CreatePlansAsync(CreatePlansRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(GuidedLearningSyncApiHttpMapping.CreatePlansMapping, request, cancellationToken);

		public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(GuidedLearningSyncApiHttpMapping.SyncUpMapping, request, cancellationToken);

		public Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(GuidedLearningSyncApiHttpMapping.SyncDownMapping, request, cancellationToken);

		public Task<ServiceResult<GetSyncItemsResponseDto>> GetSyncItemsAsync(GetSyncItemsRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(GuidedLearningSyncApiHttpMapping.GetSyncItemsMapping, request, cancellationToken);
	}

	/// <summary>
	/// HTTP handler for <see cref="IGuidedLearningSyncApi"/>.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningSyncApiHttpHandler : ServiceHttpHandler
	{
		public GuidedLearningSyncApiHttpHandler(IGuidedLearningSyncApi service, ServiceHttpHandlerSettings settings = null)
			: base(settings)
		{
			m_getService = _ => service ?? throw new ArgumentNullException(nameof(service));
		}

		public GuidedLearningSyncApiHttpHandler(Func<HttpRequestMessage, IGuidedLearningSyncApi> getService, ServiceHttpHandlerSettings settings = null)
			: base(settings)
		{
			m_getService = getService ?? throw new ArgumentNullException(nameof(getService));
		}

		public override async Task<HttpResponseMessage> TryHandleHttpRequestAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return await AdaptTask(TryHandleServiceMethodAsync(GuidedLearningSyncApiHttpMapping.GetSyncServerInfoMapping, httpRequest, m_getService(httpRequest).GetSyncServerInfoAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(GuidedLearningSyncApiHttpMapping.CreatePlansMapping, httpRequest, m_getService(httpRequest).CreatePlansAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(GuidedLearningSyncApiHttpMapping.SyncUpMapping, httpRequest, m_getService(httpRequest).SyncUpAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(GuidedLearningSyncApiHttpMapping.SyncDownMapping, httpRequest, m_getService(httpRequest).SyncDownAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(GuidedLearningSyncApiHttpMapping.GetSyncItemsMapping, httpRequest, m_getService(httpRequest).GetSyncItemsAsync, cancellationToken)).ConfigureAwait(true);
		}

		private readonly Func<HttpRequestMessage, IGuidedLearningSyncApi> m_getService;
	}
}
