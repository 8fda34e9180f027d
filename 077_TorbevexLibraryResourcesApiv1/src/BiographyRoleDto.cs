using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A biography role.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class BiographyRoleDto : ServiceDto<BiographyRoleDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="BiographyRoleDto"/> type.
		/// </summary>
		public BiographyRoleDto()
		{
		}

		/// <summary>
		/// The role label.
		/// </summary>
		public string? Label { get; set; }

		/// <summary>
		/// The role description.
		/// </summary>
		public string? Description { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(BiographyRoleDto? other) => other != null && Label == other.Label && Description == other.Description;
	}
}
