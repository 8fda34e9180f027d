using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Subkind of a reference entity.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ReferenceEntitySubkindDto : ServiceDto<ReferenceEntitySubkindDto>
	{
		public ReferenceEntitySubkindDto()
		{
		}

		/// <summary>
		/// unique ID for the kind (e.g. names-of-god)
		/// </summary>
		public string Id { get; set; }
		public string Title { get; set; }

		public override bool IsEquivalentTo(ReferenceEntitySubkindDto other)
		{
			return other != null
				&& Id == other.Id
				&& Title == other.Title;
		}
	}
}
