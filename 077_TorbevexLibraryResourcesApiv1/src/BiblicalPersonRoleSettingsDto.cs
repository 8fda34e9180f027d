using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiblicalPersonRoleSettingsDto : ServiceDto<BiblicalPersonRoleSettingsDto>
	{
		public BiblicalPersonRoleSettingsDto()
		{
		}

		public bool? DescriptionField { get; set; }
		public bool? ConceptReferenceField { get; set; }
		public bool? SupportingReferencesField { get; set; }

		public override bool IsEquivalentTo(BiblicalPersonRoleSettingsDto? other) => other is object &&
			DescriptionField == other.DescriptionField &&
			ConceptReferenceField == other.ConceptReferenceField &&
			SupportingReferencesField == other.SupportingReferencesField;
	}
}
