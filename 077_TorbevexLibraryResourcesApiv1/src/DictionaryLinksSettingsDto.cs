using System.CodeDom.Compiler;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Settings used for dictionary link queries.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class DictionaryLinksSettingsDto : ServiceDto<DictionaryLinksSettingsDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="DictionaryLinksSettingsDto"/> type.
		/// </summary>
		public DictionaryLinksSettingsDto()
		{
		}

		/// <summary>
		/// The maximum number of items to retrieve.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// The item offset to start from (for supporting paged retrieval).
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// Settings to use when retrieving dictionary link data.
		/// </summary>
		public DictionaryLinkSettingsDto? Settings { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(DictionaryLinksSettingsDto? other) => other != null && Limit == other.Limit && Offset == other.Offset && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings);
	}
}
