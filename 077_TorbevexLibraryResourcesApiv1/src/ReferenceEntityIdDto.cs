using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Reference entity id for the API.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ReferenceEntityIdDto : ServiceDto<ReferenceEntityIdDto>
	{
		public ReferenceEntityIdDto()
		{
		}

		/// <summary>
		/// unique id for the reference entity e.g. "sb/person/jesus-christ-1"
		/// </summary>
		public string Reference { get; set; }

		public override bool IsEquivalentTo(ReferenceEntityIdDto other)
		{
			return other != null
				&& Reference == other.Reference;
		}
	}
}
