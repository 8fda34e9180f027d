using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BaggageSettingsDto : global::Facility.Core.ServiceDto<BaggageSettingsDto>
{
	public BaggageSettingsDto()
	{
	}

	public bool? UriField { get; set; }
	public MediaMetadataSettingsDto? MediaMetadataSettings { get; set; }

	public override bool IsEquivalentTo(BaggageSettingsDto? other)
	{
		if (other is null)
			return false;

		if (UriField != other.UriField)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(MediaMetadataSettings, other.MediaMetadataSettings))
			return false;

		return true;
	}
}
