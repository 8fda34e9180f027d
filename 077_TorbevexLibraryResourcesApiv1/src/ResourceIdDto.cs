using System;
using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Resource identifier with version.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class ResourceIdDto : ServiceDto<ResourceIdDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="ResourceIdDto"/>.
		/// </summary>
		public ResourceIdDto() {}

		/// <summary>
		/// Resource identifier.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Resource version.
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// Resource name.
		/// </summary>
		public string Name { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(ResourceIdDto other)
		{
			return other != null &&
				Id == other.Id &&
				Version == other.Version &&
				Name == other.Name;
		}
	}
}
