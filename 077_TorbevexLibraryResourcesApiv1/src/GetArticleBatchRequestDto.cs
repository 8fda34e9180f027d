using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Gets a batch of articles.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetArticleBatchRequestDto : ServiceDto<GetArticleBatchRequestDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="GetArticleBatchRequestDto"/> type.
		/// </summary>
		public GetArticleBatchRequestDto()
		{
		}

		/// <summary>
		/// The articles to get.
		/// </summary>
		public IReadOnlyList<ArticleIdDto>? Items { get; set; }

		/// <summary>
		/// Settings to use when evaluating the identifier.
		/// </summary>
		public ArticleSettingsDto? Settings { get; set; }

		/// <summary>
		/// The resource containing the articles.
		/// </summary>
		public ResourceIdDto? Resource { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(GetArticleBatchRequestDto? other) => other != null && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource);
	}
}
