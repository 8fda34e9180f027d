using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Common contents entry settings.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ContentsEntrySettingsDto : ServiceDto<ContentsEntrySettingsDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="ContentsEntrySettingsDto"/> type.
		/// </summary>
		public ContentsEntrySettingsDto()
		{
		}

		/// <summary>
		/// Include the "richTitle*" fields.
		/// </summary>
		public bool? RichTitleField { get; set; }

		/// <summary>
		/// Include the "saved" field.
		/// </summary>
		public bool? SavedField { get; set; }

		/// <summary>
		/// Common position settings.
		/// </summary>
		public PositionSettingsDto? PositionSettings { get; set; }

		/// <summary>
		/// Common text range settings.
		/// </summary>
		public TextRangeSettingsDto? TextRangeSettings { get; set; }

		/// <summary>
		/// Include all descendants of the top-level entries in each text range.
		/// </summary>
		public bool? IncludeDescendants { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(ContentsEntrySettingsDto? other) => other != null && RichTitleField == other.RichTitleField && SavedField == other.SavedField && ServiceDataUtility.AreEquivalentDtos(PositionSettings, other.PositionSettings) && ServiceDataUtility.AreEquivalentDtos(TextRangeSettings, other.TextRangeSettings) && IncludeDescendants == other.IncludeDescendants;
	}
}
