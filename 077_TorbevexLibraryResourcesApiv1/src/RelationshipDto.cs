using System.Collections.Generic;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Relationship with another reference entity.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class RelationshipDto : ServiceDto<RelationshipDto>
	{
		public RelationshipDto()
		{
		}

		public string RelatedEntity { get; set; }
		public IReadOnlyList<string> SupportingReferences { get; set; }

		public override bool IsEquivalentTo(RelationshipDto other)
		{
			return other != null
				&& RelatedEntity == other.RelatedEntity
				&& ServiceDataUtility.AreEquivalentFieldValues(SupportingReferences, other.SupportingReferences);
		}
	}
}
