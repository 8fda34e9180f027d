using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// The baggage requested.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetBaggageBatchResponseDto : ServiceDto<GetBaggageBatchResponseDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="GetBaggageBatchResponseDto"/> type.
		/// </summary>
		public GetBaggageBatchResponseDto()
		{
		}

		/// <summary>
		/// The resource containing the baggage.
		/// </summary>
		public ResourceIdDto? Resource { get; set; }

		/// <summary>
		/// The baggage requested.
		/// </summary>
		public IReadOnlyList<ServiceResult<BaggageDto>>? Results { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(GetBaggageBatchResponseDto? other) => other != null && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
	}
}
