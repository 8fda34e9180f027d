using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiblicalPersonRelativeDto : ServiceDto<BiblicalPersonRelativeDto>
	{
		public BiblicalPersonRelativeDto()
		{
		}

		public string? Entity { get; set; }
		public string? PreferredName { get; set; }
		public BiblicalPersonRelativeRelation? Relation { get; set; }
		public string? RelationTitle { get; set; }

		public override bool IsEquivalentTo(BiblicalPersonRelativeDto? other) => other is object &&
			Entity == other.Entity &&
			PreferredName == other.PreferredName &&
			Relation == other.Relation &&
			RelationTitle == other.RelationTitle;
	}
}
