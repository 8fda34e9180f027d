using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BaggageIdDto : global::Facility.Core.ServiceDto<BaggageIdDto>
{
	public BaggageIdDto()
	{
	}

	public ResourceIdDto? Resource { get; set; }
	public string? Path { get; set; }

	public override bool IsEquivalentTo(BaggageIdDto? other)
	{
		if (other is null)
			return false;

		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource))
			return false;
		if (Path != other.Path)
			return false;

		return true;
	}
}
