using System.Collections.Generic;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A response to retrieving nearby milestones.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetNearbyMilestonesResponseDto : ServiceDto<GetNearbyMilestonesResponseDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetNearbyMilestonesResponseDto"/> class.
		/// </summary>
		public GetNearbyMilestonesResponseDto()
		{
		}

		/// <summary>
		/// The resource that was used to access the milestone.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The milestone.
		/// </summary>
		public MilestoneDto Item { get; set; }

		/// <summary>
		/// The items that come before the specified milestone.
		/// </summary>
		public IReadOnlyList<MilestoneDto> PreviousItems { get; set; }

		/// <summary>
		/// Are there more previous items before those that were returned?
		/// </summary>
		public bool? MorePrevious { get; set; }

		/// <summary>
		/// The items that come after the specified milestone.
		/// </summary>
		public IReadOnlyList<MilestoneDto> NextItems { get; set; }

		/// <summary>
		/// Are there more next items after those that were returned?
		/// </summary>
		public bool? MoreNext { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetNearbyMilestonesResponseDto other)
		{
			// Previous and next milestone lists are compared by content in order, and each More
			// flag takes part, so the same neighbours with a different report of further items are
			// not equivalent.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentDtos(Item, other.Item) && ServiceDataUtility.AreEquivalentFieldValues(PreviousItems, other.PreviousItems) && MorePrevious == other.MorePrevious && ServiceDataUtility.AreEquivalentFieldValues(NextItems, other.NextItems) && MoreNext == other.MoreNext;
		}
	}
}
