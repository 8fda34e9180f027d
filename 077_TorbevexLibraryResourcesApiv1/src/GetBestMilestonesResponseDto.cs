using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// The best milestones.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetBestMilestonesResponseDto : ServiceDto<GetBestMilestonesResponseDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="GetBestMilestonesResponseDto"/> type.
		/// </summary>
		public GetBestMilestonesResponseDto()
		{
		}

		/// <summary>
		/// The items requested.
		/// </summary>
		public IReadOnlyList<MilestoneDto>? Items { get; set; }

		/// <summary>
		/// An opaque string that can be passed in a subsequent request to retrieve the next page of data.
		/// </summary>
		public string? Next { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(GetBestMilestonesResponseDto? other) => other != null && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) && Next == other.Next;
	}
}
