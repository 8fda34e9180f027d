using System.Linq;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A request to retrieve milestones by their label and offset.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetMatchingMilestonesRequestDto : ServiceDto<GetMatchingMilestonesRequestDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetMatchingMilestonesRequestDto"/> class.
		/// </summary>
		public GetMatchingMilestonesRequestDto()
		{
		}

		/// <summary>
		/// The resource to get the milestone from.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The label for a milestone within the resource.
		/// </summary>
		public MilestonePromptDto Prompt { get; set; }

		/// <summary>
		/// Useful settings associated with the retrieved milestones, possibly affecting their appearance.
		/// </summary>
		public MilestoneSettingsDto Settings { get; set; }

		/// <summary>
		/// The maximum number of items to return.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// The next page token used for subsequent requests.
		/// </summary>
		public string Next { get; set; }

		/// <summary>
		/// Output the series points alongside their corresponding milestones.
		/// </summary>
		public bool? IncludeSeries { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetMatchingMilestonesRequestDto other)
		{
			// Resource, Prompt and Settings are compared by content, and the paging token Next by
			// ordinal string equality. IncludeSeries is a nullable flag, so leaving it unset is
			// not equivalent to setting it false, even if the service treats both alike.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentDtos(Prompt, other.Prompt) && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && Limit == other.Limit && Next == other.Next && IncludeSeries == other.IncludeSeries;
		}
	}
}
