using System.Collections.Generic;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A request to retrieve a batch of milestones.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetMilestoneBatchRequestDto : ServiceDto<GetMilestoneBatchRequestDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetMilestoneBatchRequestDto"/> class.
		/// </summary>
		public GetMilestoneBatchRequestDto()
		{
		}

		/// <summary>
		/// The list of milestones to match with their position resources.
		/// </summary>
		public IReadOnlyList<MilestoneIdDto> Items { get; set; }

		/// <summary>
		/// Useful settings associated with the retrieved milestones, possibly affecting their appearance.
		/// </summary>
		public MilestoneSettingsDto Settings { get; set; }

		/// <summary>
		/// The resource that is the parent of all of the milestone requests.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetMilestoneBatchRequestDto other)
		{
			// Items is compared element by element through the field-value helper, then Settings
			// and Resource by content. Reordering the requested milestone ids therefore makes two
			// batch requests non-equivalent.
			return other is object && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource);
		}
	}
}
