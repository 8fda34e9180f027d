using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A response to retrieving a batch of milestones.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetMilestoneBatchResponseDto : ServiceDto<GetMilestoneBatchResponseDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetMilestoneBatchResponseDto"/> class.
		/// </summary>
		public GetMilestoneBatchResponseDto()
		{
		}

		/// <summary>
		/// The resource that is the parent of all of the milestone responses.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The list of milestone results.
		/// </summary>
		public IReadOnlyList<ServiceResult<MilestoneDto>> Results { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetMilestoneBatchResponseDto other)
		{
			// Results holds one service result per requested milestone, each either a value or an
			// error, and is compared through the field-value helper so failed entries count toward
			// equivalence as well as successful ones.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}
}
