using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiblicalThingDto : ServiceDto<BiblicalThingDto>
	{
		public BiblicalThingDto()
		{
		}

		public BiblicalThingKind? ThingKind { get; set; }
		public BiblicalMeasureInfoDto? MeasureInfo { get; set; }
		public IReadOnlyList<GeoRegionDto>? Regions { get; set; }
		public IReadOnlyList<string>? Domains { get; set; }
		public IReadOnlyList<string>? RelatedTo { get; set; }

		public override bool IsEquivalentTo(BiblicalThingDto? other) => other is object &&
			ThingKind == other.ThingKind &&
			ServiceDataUtility.AreEquivalentDtos(MeasureInfo, other.MeasureInfo) &&
			ServiceDataUtility.AreEquivalentFieldValues(Regions, other.Regions) &&
			ServiceDataUtility.AreEquivalentFieldValues(Domains, other.Domains) &&
			ServiceDataUtility.AreEquivalentFieldValues(RelatedTo, other.RelatedTo);
	}
}
