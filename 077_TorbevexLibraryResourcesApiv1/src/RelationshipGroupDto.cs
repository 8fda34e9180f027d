using System.Collections.Generic;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Group of relationships with other entities.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class RelationshipGroupDto : ServiceDto<RelationshipGroupDto>
	{
		public RelationshipGroupDto()
		{
		}

		public string Title { get; set; }
		public IReadOnlyList<RelationshipDto> Relationships { get; set; }

		public override bool IsEquivalentTo(RelationshipGroupDto other)
		{
			return other != null
				&& Title == other.Title
				&& ServiceDataUtility.AreEquivalentFieldValues(Relationships, other.Relationships);
		}
	}
}
