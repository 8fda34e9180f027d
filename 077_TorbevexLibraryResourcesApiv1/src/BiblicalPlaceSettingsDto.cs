using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiblicalPlaceSettingsDto : ServiceDto<BiblicalPlaceSettingsDto>
	{
		public BiblicalPlaceSettingsDto()
		{
		}

		public bool? PlaceKindField { get; set; }
		public bool? NearbyPlacesField { get; set; }
		public bool? RegionsField { get; set; }

		public override bool IsEquivalentTo(BiblicalPlaceSettingsDto? other) => other is object &&
			PlaceKindField == other.PlaceKindField &&
			NearbyPlacesField == other.NearbyPlacesField &&
			RegionsField == other.RegionsField;
	}
}
