using System.Collections.Generic;
using System.Linq;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A request to retrieve milestones that intersect the specified range of text.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetIntersectingMilestonesRequestDto : ServiceDto<GetIntersectingMilestonesRequestDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetIntersectingMilestonesRequestDto"/> class.
		/// </summary>
		public GetIntersectingMilestonesRequestDto()
		{
		}

		/// <summary>
		/// The range of text to get milestones within.
		/// </summary>
		public TextRangeIdDto TextRange { get; set; }

		/// <summary>
		/// Useful settings associated with the retrieved milestones, possibly affecting their appearance.
		/// </summary>
		public MilestoneSettingsDto Settings { get; set; }

		/// <summary>
		/// Split milestone ranges to the parts that intersect the request range, or include entire milestone ranges that intersect the request range?
		/// </summary>
		public bool? SplitRanges { get; set; }

		/// <summary>
		/// Require that milestones have a start position?
		/// </summary>
		public bool? RequireStart { get; set; }

		/// <summary>
		/// Require that milestones have an end position?
		/// </summary>
		public bool? RequireEnd { get; set; }

		/// <summary>
		/// The maximum number of items to return.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// The next page token used for subsequent requests.
		/// </summary>
		public string Next { get; set; }

		/// <summary>
		/// The index to use for filtering milestones.
		/// </summary>
		public MilestoneIndexFilterDto IndexFilter { get; set; }

		/// <summary>
		/// The ranges of text to get milestones within.
		/// </summary>
		public IReadOnlyList<TextRangeIdDto> TextRanges { get; set; }

		/// <summary>
		/// The resource to get the milestones from.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetIntersectingMilestonesRequestDto other)
		{
			// Every field takes part, including both TextRange and TextRanges, so a request that
			// sets a single range never matches one that sends the same range inside the list.
			// Nullable flags compare by lifted equality: null differs from false. Next is compared
			// with ordinal string equality, so casing in a page token matters.
			return other is object && ServiceDataUtility.AreEquivalentDtos(TextRange, other.TextRange) && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && SplitRanges == other.SplitRanges && RequireStart == other.RequireStart && RequireEnd == other.RequireEnd && Limit == other.Limit && Next == other.Next && ServiceDataUtility.AreEquivalentDtos(IndexFilter, other.IndexFilter) && ServiceDataUtility.AreEquivalentFieldValues(TextRanges, other.TextRanges) && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource);
		}
	}
}
