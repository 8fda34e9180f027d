using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Content of a resource (e.g. article associated with a term).
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ResourceContentDto : ServiceDto<ResourceContentDto>
	{
		public ResourceContentDto()
		{
		}

		public string RichTextXml { get; set; }

		public override bool IsEquivalentTo(ResourceContentDto other)
		{
			return other != null
				&& RichTextXml == other.RichTextXml;
		}
	}
}
