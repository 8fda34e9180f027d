using System.CodeDom.Compiler;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Gets the best milestones.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetBestMilestonesRequestDto : ServiceDto<GetBestMilestonesRequestDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="GetBestMilestonesRequestDto"/> type.
		/// </summary>
		public GetBestMilestonesRequestDto()
		{
		}

		/// <summary>
		/// The request.
		/// </summary>
		public MilestoneQueryDto? Query { get; set; }

		/// <summary>
		/// Settings used to determine the response.
		/// </summary>
		public MilestoneSettingsDto? Settings { get; set; }

		/// <summary>
		/// The maximum number of items to retrieve.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// An opaque string value from a previous response's "Next" property, to retrieve the next page of data.
		/// </summary>
		public string? Next { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(GetBestMilestonesRequestDto? other) => other != null && ServiceDataUtility.AreEquivalentDtos(Query, other.Query) && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && Limit == other.Limit && Next == other.Next;
	}
}
