using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiblicalPersonRelativeSettingsDto : ServiceDto<BiblicalPersonRelativeSettingsDto>
	{
		public BiblicalPersonRelativeSettingsDto()
		{
		}

		public bool? PreferredNameField { get; set; }
		public bool? RelationField { get; set; }
		public bool? RelationTitleField { get; set; }

		public override bool IsEquivalentTo(BiblicalPersonRelativeSettingsDto? other) => other is object &&
			PreferredNameField == other.PreferredNameField &&
			RelationField == other.RelationField &&
			RelationTitleField == other.RelationTitleField;
	}
}
