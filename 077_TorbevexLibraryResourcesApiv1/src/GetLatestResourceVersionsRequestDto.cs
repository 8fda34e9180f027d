using System.Collections.Generic;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A request to retrieve a list of the latest versions of resources.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetLatestResourceVersionsRequestDto : ServiceDto<GetLatestResourceVersionsRequestDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetLatestResourceVersionsRequestDto"/> class.
		/// </summary>
		public GetLatestResourceVersionsRequestDto()
		{
		}

		/// <summary>
		/// The list of ResourceIds to matches with the versions. Each resource id MUST specify a Context.
		/// </summary>
		public IReadOnlyList<ResourceVersionDto> Items { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetLatestResourceVersionsRequestDto other)
		{
			// Only Items decides equivalence. The list is compared through the field-value helper,
			// so order matters and a null list differs from an empty one when the helper treats
			// them apart.
			return other is object && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}
}
