using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A part of a content unit with alternative text and columns.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ContentUnitPartDto : ServiceDto<ContentUnitPartDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="ContentUnitPartDto"/> type.
		/// </summary>
		public ContentUnitPartDto()
		{
		}

		/// <summary>
		/// The items in the part.
		/// </summary>
		public IReadOnlyList<ContentUnitPartItemDto>? Items { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(ContentUnitPartDto? other) => other != null && ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
	}
}
