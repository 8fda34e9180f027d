using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Gets a batch of baggage.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetBaggageBatchRequestDto : ServiceDto<GetBaggageBatchRequestDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="GetBaggageBatchRequestDto"/> type.
		/// </summary>
		public GetBaggageBatchRequestDto()
		{
		}

		/// <summary>
		/// The baggage to get.
		/// </summary>
		public IReadOnlyList<BaggageIdDto>? Items { get; set; }

		/// <summary>
		/// Settings to use when evaluating the identifier.
		/// </summary>
		public BaggageSettingsDto? Settings { get; set; }

		/// <summary>
		/// The resource containing the baggage.
		/// </summary>
		public ResourceIdDto? Resource { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(GetBaggageBatchRequestDto? other) => other != null && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource);
	}
}
