using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A response to retrieving a batch of positions.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPositionBatchResponseDto : ServiceDto<GetPositionBatchResponseDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetPositionBatchResponseDto"/> class.
		/// </summary>
		public GetPositionBatchResponseDto()
		{
		}

		/// <summary>
		/// The resource that is the parent of all of the position responses.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// The list of position results.
		/// </summary>
		public IReadOnlyList<ServiceResult<PositionDto>> Results { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetPositionBatchResponseDto other)
		{
			// Results pairs a service result, success or error, with each requested position, and
			// the whole list is compared by content together with the parent Resource.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}
}
