using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A request to retrieve nearby milestones.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetNearbyMilestonesRequestDto : ServiceDto<GetNearbyMilestonesRequestDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetNearbyMilestonesRequestDto"/> class.
		/// </summary>
		public GetNearbyMilestonesRequestDto()
		{
		}

		/// <summary>
		/// The milestone to get nearby milestones for.
		/// </summary>
		public MilestoneIdDto Item { get; set; }

		/// <summary>
		/// The limit to use when getting the previous milestones.
		/// </summary>
		public int? PreviousLimit { get; set; }

		/// <summary>
		/// The limit to use when getting the next milestones.
		/// </summary>
		public int? NextLimit { get; set; }

		/// <summary>
		/// Useful settings associated with the retrieved milestones, possibly affecting their appearance.
		/// </summary>
		public MilestoneSettingsDto Settings { get; set; }

		/// <summary>
		/// Populate nested item fields for retrieved items?
		/// </summary>
		public bool? ItemField { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetNearbyMilestonesRequestDto other)
		{
			// Item and Settings are compared by content; the limits and ItemField use lifted
			// nullable equality, so leaving a value unset is distinct from setting it to zero or
			// false.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Item, other.Item) && PreviousLimit == other.PreviousLimit && NextLimit == other.NextLimit && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && ItemField == other.ItemField;
		}
	}
}
