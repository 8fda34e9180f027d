using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class ArticleDto : global::Facility.Core.ServiceDto<ArticleDto>
{
	public ArticleDto()
	{
	}

	public string? Name { get; set; }
	public ResourceIdDto? Resource { get; set; }
	public string? Title { get; set; }
	public string? RichTitleXml { get; set; }
	public bool? IsPopup { get; set; }
	public string? Saved { get; set; }
	public PositionDto? Position { get; set; }
	public TextRangeDto? TextRange { get; set; }
	public BaggageDto? Baggage { get; set; }

	public override bool IsEquivalentTo(ArticleDto? other)
	{
		if (other is null)
			return false;

		if (Name != other.Name)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource))
			return false;
		if (Title != other.Title)
			return false;
		if (RichTitleXml != other.RichTitleXml)
			return false;
		if (IsPopup != other.IsPopup)
			return false;
		if (Saved != other.Saved)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Position, other.Position))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(TextRange, other.TextRange))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Baggage, other.Baggage))
			return false;

		return true;
	}
}
