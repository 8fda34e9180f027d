using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Query parameters for retrieving reference entities.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ReferenceEntityQueryDto : ServiceDto<ReferenceEntityQueryDto>
	{
		public ReferenceEntityQueryDto()
		{
		}

		public ReferenceEntityKind? Kind { get; set; }
		public string Reference { get; set; }

		public override bool IsEquivalentTo(ReferenceEntityQueryDto other)
		{
			return other != null
				&& Kind == other.Kind
				&& Reference == other.Reference;
		}
	}
}
