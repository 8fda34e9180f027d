using System.Collections.Generic;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A response to retrieving a list of the latest versions of resources.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetLatestResourceVersionsResponseDto : ServiceDto<GetLatestResourceVersionsResponseDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetLatestResourceVersionsResponseDto"/> class.
		/// </summary>
		public GetLatestResourceVersionsResponseDto()
		{
		}

		/// <summary>
		/// The list of ResourceVersions.
		/// </summary>
		public IReadOnlyList<ResourceVersionDto> Items { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetLatestResourceVersionsResponseDto other)
		{
			// Equivalence rests entirely on Items compared by content through the shared helper; a
			// null other is never equivalent.
			return other is object && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}
}
