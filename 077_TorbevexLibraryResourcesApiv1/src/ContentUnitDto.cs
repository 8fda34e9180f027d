using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A content unit (verse, paragraph, etc.).
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ContentUnitDto : ServiceDto<ContentUnitDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="ContentUnitDto"/> type.
		/// </summary>
		public ContentUnitDto()
		{
		}

		/// <summary>
		/// Indicates the kind of content unit.
		/// </summary>
		public ContentUnitKind? Kind { get; set; }

		/// <summary>
		/// The language of the content unit (if different from the resource).
		/// </summary>
		public string? Language { get; set; }

		/// <summary>
		/// The content unit as words (including markup characters).
		/// </summary>
		public IReadOnlyList<string>? Words { get; set; }

		/// <summary>
		/// The parts of the content unit with alternative text and columns.
		/// </summary>
		public IReadOnlyList<ContentUnitPartDto>? Parts { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(ContentUnitDto? other) => other != null && Kind == other.Kind && Language == other.Language && ServiceDataUtility.AreEquivalentFieldValues(Words, other.Words) && ServiceDataUtility.AreEquivalentFieldValues(Parts, other.Parts);
	}
}
