using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A contents entry.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ContentsEntryDto : ServiceDto<ContentsEntryDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="ContentsEntryDto"/> type.
		/// </summary>
		public ContentsEntryDto()
		{
		}

		/// <summary>
		/// Identifies the contents entry.
		/// </summary>
		public string? Id { get; set; }

		/// <summary>
		/// The resource containing the contents entry.
		/// </summary>
		public ResourceIdDto? Resource { get; set; }

		/// <summary>
		/// The title of the contents entry.
		/// </summary>
		public string? Title { get; set; }

		/// <summary>
		/// The title of the contents entry, as XML representing a structured paragraph.
		/// </summary>
		public string? RichTitleXml { get; set; }

		/// <summary>
		/// Indicates whether the entry has child entries, or "null" if it is not known.
		/// </summary>
		public bool? HasChildren { get; set; }

		/// <summary>
		/// Indicates how many ancestors the entry has; "0" for top-level entries, "null" if it is not known.
		/// </summary>
		public int? AncestorCount { get; set; }

		/// <summary>
		/// An opaque string that can be used to determine if the entry is different than in a previous request.
		/// </summary>
		public string? Saved { get; set; }

		/// <summary>
		/// The position in the text to navigate to, if any.
		/// </summary>
		public PositionDto? Position { get; set; }

		/// <summary>
		/// The range of text containing the content unit, if any.
		/// </summary>
		public TextRangeDto? TextRange { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(ContentsEntryDto? other) => other != null && Id == other.Id && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && Title == other.Title && RichTitleXml == other.RichTitleXml && HasChildren == other.HasChildren && AncestorCount == other.AncestorCount && Saved == other.Saved && ServiceDataUtility.AreEquivalentDtos(Position, other.Position) && ServiceDataUtility.AreEquivalentDtos(TextRange, other.TextRange);
	}
}
