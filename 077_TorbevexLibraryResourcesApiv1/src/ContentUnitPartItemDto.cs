using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// An item in a content unit text part.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ContentUnitPartItemDto : ServiceDto<ContentUnitPartItemDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="ContentUnitPartItemDto"/> type.
		/// </summary>
		public ContentUnitPartItemDto()
		{
		}

		/// <summary>
		/// The source text reference, or `null` for the primary item text.
		/// </summary>
		public string? Reference { get; set; }

		/// <summary>
		/// The text.
		/// </summary>
		public string? Text { get; set; }

		/// <summary>
		/// The language, if different from the primary item text.
		/// </summary>
		public string? Language { get; set; }

		/// <summary>
		/// The text for each column, if this is not a verse or title part.
		/// </summary>
		public IReadOnlyList<string>? Fields { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(ContentUnitPartItemDto? other) => other != null && Reference == other.Reference && Text == other.Text && Language == other.Language && ServiceDataUtility.AreEquivalentFieldValues(Fields, other.Fields);
	}
}
