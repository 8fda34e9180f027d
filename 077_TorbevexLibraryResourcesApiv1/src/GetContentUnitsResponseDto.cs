using System.Collections.Generic;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A response to retrieving content units.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetContentUnitsResponseDto : ServiceDto<GetContentUnitsResponseDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetContentUnitsResponseDto"/> class.
		/// </summary>
		public GetContentUnitsResponseDto()
		{
		}

		/// <summary>
		/// The resource that was used to access the content.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The list of content units.
		/// </summary>
		public IReadOnlyList<ContentUnitDto> Items { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetContentUnitsResponseDto other)
		{
			// Items goes through the field-value helper rather than reference equality, so two
			// responses holding different list instances with equivalent content units in the same
			// order still compare as equivalent.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}
}
