using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Gets a batch of contents entries.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetContentsEntryBatchRequestDto : ServiceDto<GetContentsEntryBatchRequestDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="GetContentsEntryBatchRequestDto"/> type.
		/// </summary>
		public GetContentsEntryBatchRequestDto()
		{
		}

		/// <summary>
		/// The contents entries to get.
		/// </summary>
		public IReadOnlyList<ContentsEntryIdDto>? Items { get; set; }

		/// <summary>
		/// Settings to use when evaluating the contents entry.
		/// </summary>
		public ContentsEntrySettingsDto? Settings { get; set; }

		/// <summary>
		/// The resource containing the contents entries.
		/// </summary>
		public ResourceIdDto? Resource { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(GetContentsEntryBatchRequestDto? other) => other != null && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource);
	}
}
