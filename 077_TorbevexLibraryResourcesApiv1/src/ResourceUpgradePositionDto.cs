using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Previous and new index for the resource.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class ResourceUpgradePositionDto : ServiceDto<ResourceUpgradePositionDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="ResourceUpgradePositionDto"/>.
		/// </summary>
		public ResourceUpgradePositionDto() {}

		/// <summary>
		/// Previous index.
		/// </summary>
		public int? Old { get; set; }

		/// <summary>
		/// New index.
		/// </summary>
		public int? New { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(ResourceUpgradePositionDto other)
		{
			if (other == null)
				return false;
			if (Old != other.Old)
				return false;
			if (New != other.New)
				return false;

			return true;
		}
	}
}
