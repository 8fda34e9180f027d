using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Common dictionary link settings.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class DictionaryLinkSettingsDto : ServiceDto<DictionaryLinkSettingsDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="DictionaryLinkSettingsDto"/> type.
		/// </summary>
		public DictionaryLinkSettingsDto()
		{
		}

		/// <summary>
		/// Common position settings.
		/// </summary>
		public PositionSettingsDto? PositionSettings { get; set; }

		/// <summary>
		/// Include the "headword" field.
		/// </summary>
		public bool? HeadwordField { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(DictionaryLinkSettingsDto? other) => other != null && ServiceDataUtility.AreEquivalentDtos(PositionSettings, other.PositionSettings) && HeadwordField == other.HeadwordField;
	}
}
