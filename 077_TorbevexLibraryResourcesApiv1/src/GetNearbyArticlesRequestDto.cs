using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A request to retrieve nearby articles.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetNearbyArticlesRequestDto : ServiceDto<GetNearbyArticlesRequestDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetNearbyArticlesRequestDto"/> class.
		/// </summary>
		public GetNearbyArticlesRequestDto()
		{
		}

		/// <summary>
		/// The article to get nearby articles for.
		/// </summary>
		public ArticleIdDto Item { get; set; }

		/// <summary>
		/// The limit to use when getting the previous articles.
		/// </summary>
		public int? PreviousLimit { get; set; }

		/// <summary>
		/// The limit to use when getting the next articles.
		/// </summary>
		public int? NextLimit { get; set; }

		/// <summary>
		/// Useful settings associated with the retrieved article's appearance.
		/// </summary>
		public ArticleSettingsDto Settings { get; set; }

		/// <summary>
		/// Populate nested item fields for retrieved items?
		/// </summary>
		public bool? ItemField { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetNearbyArticlesRequestDto other)
		{
			// Item and Settings are compared by content, while the two limits and the ItemField
			// flag use lifted nullable equality, so an unset limit is not equivalent to a limit of
			// zero.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Item, other.Item) && PreviousLimit == other.PreviousLimit && NextLimit == other.NextLimit && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && ItemField == other.ItemField;
		}
	}
}
