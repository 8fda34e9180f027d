using System.Collections.Generic;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A response to retrieving milestones that intersect the specified range of text.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetIntersectingMilestonesResponseDto : ServiceDto<GetIntersectingMilestonesResponseDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetIntersectingMilestonesResponseDto"/> class.
		/// </summary>
		public GetIntersectingMilestonesResponseDto()
		{
		}

		/// <summary>
		/// The resource that was used to access the content.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The list of milestones within the specified content units.
		/// </summary>
		public IReadOnlyList<MilestoneDto> Items { get; set; }

		/// <summary>
		/// The next page token used to get additional responses.
		/// </summary>
		public string Next { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetIntersectingMilestonesResponseDto other)
		{
			// Next takes part in equivalence, so two pages with the same milestones but different
			// continuation tokens are not equivalent. A null token equals only another null token,
			// not an empty string.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) && Next == other.Next;
		}
	}
}
