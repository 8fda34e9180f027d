using System.Collections.Generic;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// The settings for retrieving resource content.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ResourceContentSettingsDto : ServiceDto<ResourceContentSettingsDto>
	{
		public ResourceContentSettingsDto()
		{
		}

		/// <summary>
		/// whether to include fields in the content
		/// </summary>
		public bool? IncludeFields { get; set; }
		/// <summary>
		/// whether to include links in the content
		/// </summary>
		public bool? IncludeLinks { get; set; }
		/// <summary>
		/// whether to include structured data in the content
		/// </summary>
		public bool? IncludeData { get; set; }
		/// <summary>
		/// whether to include alternate text in the content
		/// </summary>
		public bool? IncludeAlternateText { get; set; }
		/// <summary>
		/// whether to include interlinear lines in the content
		/// </summary>
		public bool? IncludeInterlinearLines { get; set; }
		/// <summary>
		/// whether to include milestones in the content
		/// </summary>
		public bool? IncludeMilestones { get; set; }
		/// <summary>
		/// whether to include tags in the content
		/// </summary>
		public bool? IncludeTags { get; set; }
		/// <summary>
		/// whether to include font family attribute in the content
		/// </summary>
		public bool? IncludeFontFamily { get; set; }
		/// <summary>
		/// whether to include run inlines in the content
		/// </summary>
		public bool? IncludeInputRuns { get; set; }
		/// <summary>
		/// whether to include anchors in the content
		/// </summary>
		public bool? IncludeAnchors { get; set; }
		/// <summary>
		/// whether to include placeholders in the content
		/// </summary>
		public bool? IncludePlaceholders { get; set; }
		/// <summary>
		/// the ID of the dynamic translation to return content in
		/// </summary>
		public string DynamicTranslationResourceId { get; set; }
		/// <summary>
		/// whether to include only inline elements in the returned Rich Text
		/// </summary>
		public bool? InlinesOnly { get; set; }
		/// <summary>
		/// only include the given field bundle names
		/// </summary>
		public IReadOnlyList<string> OnlyFields { get; set; }
		public bool? InjectWordNumbers { get; set; }
		/// <summary>
		/// whether to omit footnote markers from the returned Rich Text
		/// </summary>
		public bool? OmitFootnoteMarkers { get; set; }
		/// <summary>
		/// whether to omit font size from the returned Rich Text
		/// </summary>
		public bool? OmitFontSize { get; set; }

		public override bool IsEquivalentTo(ResourceContentSettingsDto other)
		{
			return other != null
				&& IncludeFields == other.IncludeFields
				&& IncludeLinks == other.IncludeLinks
				&& IncludeData == other.IncludeData
				&& IncludeAlternateText == other.IncludeAlternateText
				&& IncludeInterlinearLines == other.IncludeInterlinearLines
				&& IncludeMilestones == other.IncludeMilestones
				&& IncludeTags == other.IncludeTags
				&& IncludeFontFamily == other.IncludeFontFamily
				&& IncludeInputRuns == other.IncludeInputRuns
				&& IncludeAnchors == other.IncludeAnchors
				&& IncludePlaceholders == other.IncludePlaceholders
				&& DynamicTranslationResourceId == other.DynamicTranslationResourceId
				&& InlinesOnly == other.InlinesOnly
				&& ServiceDataUtility.AreEquivalentFieldValues(OnlyFields, other.OnlyFields)
				&& InjectWordNumbers == other.InjectWordNumbers
				&& OmitFootnoteMarkers == other.OmitFootnoteMarkers
				&& OmitFontSize == other.OmitFontSize;
		}
	}
}
