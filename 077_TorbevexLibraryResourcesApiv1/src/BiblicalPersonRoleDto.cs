using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiblicalPersonRoleDto : ServiceDto<BiblicalPersonRoleDto>
	{
		public BiblicalPersonRoleDto()
		{
		}

		public string? Title { get; set; }
		public string? Description { get; set; }
		public string? ConceptReference { get; set; }
		public IReadOnlyList<string>? SupportingReferences { get; set; }

		public override bool IsEquivalentTo(BiblicalPersonRoleDto? other) => other is object &&
			Title == other.Title &&
			Description == other.Description &&
			ConceptReference == other.ConceptReference &&
			ServiceDataUtility.AreEquivalentFieldValues(SupportingReferences, other.SupportingReferences);
	}
}
