using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// The articles requested.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetArticleBatchResponseDto : ServiceDto<GetArticleBatchResponseDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="GetArticleBatchResponseDto"/> type.
		/// </summary>
		public GetArticleBatchResponseDto()
		{
		}

		/// <summary>
		/// The resource containing the articles.
		/// </summary>
		public ResourceIdDto? Resource { get; set; }

		/// <summary>
		/// The articles requested.
		/// </summary>
		public IReadOnlyList<ServiceResult<ArticleDto>>? Results { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(GetArticleBatchResponseDto? other) => other != null && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
	}
}
