using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// The contents entries requested.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetContentsEntryBatchResponseDto : ServiceDto<GetContentsEntryBatchResponseDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="GetContentsEntryBatchResponseDto"/> type.
		/// </summary>
		public GetContentsEntryBatchResponseDto()
		{
		}

		/// <summary>
		/// The resource containing the contents entries.
		/// </summary>
		public ResourceIdDto? Resource { get; set; }

		/// <summary>
		/// The contents entries requested.
		/// </summary>
		public IReadOnlyList<ServiceResult<ContentsEntryDto>>? Results { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(GetContentsEntryBatchResponseDto? other) => other != null && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
	}
}
