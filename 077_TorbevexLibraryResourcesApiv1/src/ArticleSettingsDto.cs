using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class ArticleSettingsDto : global::Facility.Core.ServiceDto<ArticleSettingsDto>
{
	public ArticleSettingsDto()
	{
	}

	public bool? TitleField { get; set; }
	public bool? RichTitleField { get; set; }
	public bool? IsPopupField { get; set; }
	public bool? SavedField { get; set; }
	public PositionSettingsDto? PositionSettings { get; set; }
	public TextRangeSettingsDto? TextRangeSettings { get; set; }
	public BaggageSettingsDto? BaggageSettings { get; set; }

	public override bool IsEquivalentTo(ArticleSettingsDto? other)
	{
		if (other is null)
			return false;

		if (TitleField != other.TitleField)
			return false;
		if (RichTitleField != other.RichTitleField)
			return false;
		if (IsPopupField != other.IsPopupField)
			return false;
		if (SavedField != other.SavedField)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(PositionSettings, other.PositionSettings))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(TextRangeSettings, other.TextRangeSettings))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(BaggageSettings, other.BaggageSettings))
			return false;

		return true;
	}
}
