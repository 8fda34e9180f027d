using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiblicalPersonSettingsDto : ServiceDto<BiblicalPersonSettingsDto>
	{
		public BiblicalPersonSettingsDto()
		{
		}

		public bool? PersonKindField { get; set; }
		public BiblicalPersonRelativeSettingsDto? RelativesSettings { get; set; }
		public BiblicalPersonRoleSettingsDto? RolesSettings { get; set; }

		public override bool IsEquivalentTo(BiblicalPersonSettingsDto? other) => other is object &&
			PersonKindField == other.PersonKindField &&
			ServiceDataUtility.AreEquivalentDtos(RelativesSettings, other.RelativesSettings) &&
			ServiceDataUtility.AreEquivalentDtos(RolesSettings, other.RolesSettings);
	}
}
