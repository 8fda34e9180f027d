using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class ArticleIdDto : global::Facility.Core.ServiceDto<ArticleIdDto>
{
	public ArticleIdDto()
	{
	}

	public ResourceIdDto? Resource { get; set; }
	public string? Name { get; set; }
	public string? Saved { get; set; }
	public PositionIdDto? Position { get; set; }
	public SpecialArticle? Special { get; set; }

	public override bool IsEquivalentTo(ArticleIdDto? other)
	{
		if (other is null)
			return false;

		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource))
			return false;
		if (Name != other.Name)
			return false;
		if (Saved != other.Saved)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Position, other.Position))
			return false;
		if (Special != other.Special)
			return false;

		return true;
	}
}
