using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A response to retrieving nearby articles.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetNearbyArticlesResponseDto : ServiceDto<GetNearbyArticlesResponseDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetNearbyArticlesResponseDto"/> class.
		/// </summary>
		public GetNearbyArticlesResponseDto()
		{
		}

		/// <summary>
		/// The resource that was used to access the article.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The article.
		/// </summary>
		public ArticleDto Item { get; set; }

		/// <summary>
		/// The items that come before the specified article.
		/// </summary>
		public IReadOnlyList<ArticleDto> PreviousItems { get; set; }

		/// <summary>
		/// Are there more previous items before those that were returned?
		/// </summary>
		public bool? MorePrevious { get; set; }

		/// <summary>
		/// The items that come after the specified article.
		/// </summary>
		public IReadOnlyList<ArticleDto> NextItems { get; set; }

		/// <summary>
		/// Are there more next items after those that were returned?
		/// </summary>
		public bool? MoreNext { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetNearbyArticlesResponseDto other)
		{
			// Each list is paired with its own More flag and both take part. Two responses with
			// the same items but different More flags, for example one reporting further previous
			// articles and one not, are not equivalent.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentDtos(Item, other.Item) && ServiceDataUtility.AreEquivalentFieldValues(PreviousItems, other.PreviousItems) && MorePrevious == other.MorePrevious && ServiceDataUtility.AreEquivalentFieldValues(NextItems, other.NextItems) && MoreNext == other.MoreNext;
		}
	}
}
