using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiblicalPlaceDto : ServiceDto<BiblicalPlaceDto>
	{
		public BiblicalPlaceDto()
		{
		}

		public BiblicalPlaceKind? PlaceKind { get; set; }
		public IReadOnlyList<string>? NearbyPlaces { get; set; }
		public IReadOnlyList<GeoRegionDto>? Regions { get; set; }

		public override bool IsEquivalentTo(BiblicalPlaceDto? other) => other is object &&
			PlaceKind == other.PlaceKind &&
			ServiceDataUtility.AreEquivalentFieldValues(NearbyPlaces, other.NearbyPlaces) &&
			ServiceDataUtility.AreEquivalentFieldValues(Regions, other.Regions);
	}
}
