using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Resource settings.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class ResourceSettingsDto : ServiceDto<ResourceSettingsDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="ResourceSettingsDto"/>.
		/// </summary>
		public ResourceSettingsDto() {}

		/// <summary>
		/// Settings related to details of the resource.
		/// </summary>
		public ResourceDetailsSettingsDto DetailsSettings { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(ResourceSettingsDto other)
		{
			return other != null &&
				ServiceDataUtility.AreEquivalentDtos(DetailsSettings, other.DetailsSettings);
		}
	}
}
