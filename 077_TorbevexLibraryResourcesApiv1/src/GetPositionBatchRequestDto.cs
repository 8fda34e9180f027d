using System.Collections.Generic;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A request to retrieve a batch of positions.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPositionBatchRequestDto : ServiceDto<GetPositionBatchRequestDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetPositionBatchRequestDto"/> class.
		/// </summary>
		public GetPositionBatchRequestDto()
		{
		}

		/// <summary>
		/// The list of positions to match with their position resources.
		/// </summary>
		public IReadOnlyList<PositionIdDto> Items { get; set; }

		/// <summary>
		/// Useful settings associated with the retrieved positions.
		/// </summary>
		public PositionSettingsDto Settings { get; set; }

		/// <summary>
		/// The resource that is the parent of all of the position requests.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetPositionBatchRequestDto other)
		{
			// Items is compared in order through the field-value helper, so the same positions
			// requested in a different order are not equivalent; Settings and Resource are
			// compared by content.
			return other is object && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource);
		}
	}
}
