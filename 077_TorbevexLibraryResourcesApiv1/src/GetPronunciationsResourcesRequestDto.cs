using System.Collections.Generic;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A request to retrieve a list of pronunciations resources.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPronunciationsResourcesRequestDto : ServiceDto<GetPronunciationsResourcesRequestDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetPronunciationsResourcesRequestDto"/> class.
		/// </summary>
		public GetPronunciationsResourcesRequestDto()
		{
		}

		/// <summary>
		/// The list of specific resources to request pronunciations for.
		/// </summary>
		public IReadOnlyList<ResourceIdDto> Resources { get; set; }

		/// <summary>
		/// Useful settings associated with retrieved pronunciation resources, possibly affecting their appearance.
		/// </summary>
		public PronunciationsResourceSettingsDto Settings { get; set; }

		/// <summary>
		/// The maximum number of items to return.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// The next page token that can be used to get subsequent results.
		/// </summary>
		public string Next { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetPronunciationsResourcesRequestDto other)
		{
			// Resources is compared element by element in order, Settings by content, and Limit
			// and the Next token by value. A null Next equals only another null, not an empty
			// token.
			return other is object && ServiceDataUtility.AreEquivalentFieldValues(Resources, other.Resources) && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && Limit == other.Limit && Next == other.Next;
		}
	}
}
