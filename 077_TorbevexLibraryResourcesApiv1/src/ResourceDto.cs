using System;
using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Resource information.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class ResourceDto : ServiceDto<ResourceDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="ResourceDto"/>.
		/// </summary>
		public ResourceDto() {}

		/// <summary>
		/// Resource id.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Resource version.
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// Additional resource information.
		/// </summary>
		public ResourceDetailsDto Details { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(ResourceDto other)
		{
			return other != null &&
				Id == other.Id &&
				Version == other.Version &&
				ServiceDataUtility.AreEquivalentDtos(Details, other.Details);
		}
	}
}
