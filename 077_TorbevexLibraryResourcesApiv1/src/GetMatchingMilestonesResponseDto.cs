using System.Collections.Generic;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A response to retrieving milestones by their label and offset.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetMatchingMilestonesResponseDto : ServiceDto<GetMatchingMilestonesResponseDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetMatchingMilestonesResponseDto"/> class.
		/// </summary>
		public GetMatchingMilestonesResponseDto()
		{
		}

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
		public override bool IsEquivalentTo(GetMatchingMilestonesResponseDto other)
		{
			// There is no Resource on this response, so equivalence depends only on the milestone
			// list and the page token; a differing Next makes two otherwise equal pages unequal.
			return other is object && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) && Next == other.Next;
		}
	}
}
