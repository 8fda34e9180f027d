using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiblicalThingSettingsDto : ServiceDto<BiblicalThingSettingsDto>
	{
		public BiblicalThingSettingsDto()
		{
		}

		public bool? ThingKindField { get; set; }
		public MeasureInfoSettingsDto? MeasureInfoSettings { get; set; }
		public bool? RegionsField { get; set; }
		public bool? DomainsField { get; set; }
		public bool? RelatedToField { get; set; }

		public override bool IsEquivalentTo(BiblicalThingSettingsDto? other) => other is object &&
			ThingKindField == other.ThingKindField &&
			ServiceDataUtility.AreEquivalentDtos(MeasureInfoSettings, other.MeasureInfoSettings) &&
			RegionsField == other.RegionsField &&
			DomainsField == other.DomainsField &&
			RelatedToField == other.RelatedToField;
	}
}
