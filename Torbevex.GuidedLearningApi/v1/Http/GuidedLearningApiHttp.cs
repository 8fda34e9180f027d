using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.GuidedLearningApi.v1.Http
{
	/// <summary>
	/// The HTTP mapping of the guided learning API: every method is a POST of its request DTO to its path, answered with
	/// 200 and the response DTO. HttpClientGuidedLearningApi and GuidedLearningApiHttpHandler both use it.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public static class GuidedLearningApiHttpMapping
	{
		public static readonly HttpMethodMapping<GetTemplatesRequestDto, GetTemplatesResponseDto> GetTemplatesMapping = new HttpMethodMapping<GetTemplatesRequestDto, GetTemplatesResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/templates/get",
			RequestBodyType = typeof(GetTemplatesRequestDto),
			ResponseMappings = { new HttpResponseMapping<GetTemplatesResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(GetTemplatesResponseDto) }.Build() },
		}.Build();

		public static readonly HttpMethodMapping<GetTemplateRequestDto, GetTemplateResponseDto> GetTemplateMapping = new HttpMethodMapping<GetTemplateRequestDto, GetTemplateResponseDto>.Builder
		{
			HttpMethod = HttpMethod.Post,
			Path = "/template/get",
			RequestBodyType = typeof(GetTemplateRequestDto),
			ResponseMappings = { new HttpResponseMapping<GetTemplateResponseDto>.Builder { StatusCode = HttpStatusCode.OK, ResponseBodyType = typeof(GetTemplateResponseDto) }.Build() },
		}.Build();
	}

	/// <summary>
	/// The guided learning API over HTTP.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class HttpClientGuidedLearningApi : HttpClientService, IGuidedLearningApi
	{
		public HttpClientGuidedLearningApi(HttpClientServiceSettings settings = null)
			: base(settings, new Uri("https://guidedlearningapi.example/v1"))
		{
		}

		public Task<ServiceResult<GetTemplatesResponseDto>> GetTemplatesAsync(GetTemplatesRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(GuidedLearningApiHttpMapping.GetTemplatesMapping, request, cancellationToken);

		public Task<ServiceResult<GetTemplateResponseDto>> GetTemplateAsync(GetTemplateRequestDto request, CancellationToken cancellationToken) =>
			TrySendRequestAsync(GuidedLearningApiHttpMapping.GetTemplateMapping, request, cancellationToken);
	}

	/// <summary>
	/// HTTP handler for <see cref="IGuidedLearningApi"/>.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningApiHttpHandler : ServiceHttpHandler
	{
		public GuidedLearningApiHttpHandler(IGuidedLearningApi service, ServiceHttpHandlerSettings settings = null)
			: base(settings)
		{
			m_service = service ?? throw new ArgumentNullException(nameof(service));
		}

		public override async Task<HttpResponseMessage> TryHandleHttpRequestAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return await AdaptTask(TryHandleServiceMethodAsync(GuidedLearningApiHttpMapping.GetTemplatesMapping, httpRequest, m_service.GetTemplatesAsync, cancellationToken)).ConfigureAwait(true)
				?? await AdaptTask(TryHandleServiceMethodAsync(GuidedLearningApiHttpMapping.GetTemplateMapping, httpRequest, m_service.GetTemplateAsync, cancellationToken)).ConfigureAwait(true);
		}

		private readonly IGuidedLearningApi m_service;
	}
}
