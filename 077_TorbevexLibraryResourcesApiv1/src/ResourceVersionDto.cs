using System;
using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Resource version.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class ResourceVersionDto : ServiceDto<ResourceVersionDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="ResourceVersionDto"/>.
		/// </summary>
		public ResourceVersionDto() {}

		/// <summary>
		/// Resource identifier.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Resource version.
		/// </summary>
		public string Version { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(ResourceVersionDto other)
		{
			return other != null &&
				Id == other.Id &&
				Version == other.Version;
		}
	}
}
