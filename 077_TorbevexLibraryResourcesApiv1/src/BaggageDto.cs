using System;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BaggageDto : global::Facility.Core.ServiceDto<BaggageDto>
{
	public BaggageDto()
	{
	}

	public string? Path { get; set; }
	public string? Uri { get; set; }
	public ResourceIdDto? Resource { get; set; }
	public MediaMetadataDto? MediaMetadata { get; set; }

	public override bool IsEquivalentTo(BaggageDto? other)
	{
		if (other is null)
			return false;

		if (Path != other.Path)
			return false;
		if (Uri != other.Uri)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(MediaMetadata, other.MediaMetadata))
			return false;

		return true;
	}
}
