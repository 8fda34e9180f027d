using System.CodeDom.Compiler;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Specifies a contents entry to retrieve.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ContentsEntryIdDto : ServiceDto<ContentsEntryIdDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="ContentsEntryIdDto"/> type.
		/// </summary>
		public ContentsEntryIdDto()
		{
		}

		/// <summary>
		/// The resource containing the contents entry.
		/// </summary>
		public ResourceIdDto? Resource { get; set; }

		/// <summary>
		/// The identifier of the contents entry.
		/// </summary>
		public string? Id { get; set; }

		/// <summary>
		/// An opaque string (from <see cref="ContentsEntryDto.Saved"/>) previously retrieved from the server to determine what else changed.
		/// </summary>
		public string? Saved { get; set; }

		/// <summary>
		/// The position in the text that the contents entry should contain.
		/// </summary>
		public PositionIdDto? Position { get; set; }

		/// <summary>
		/// Use the enumerated contents entry (1-based or -1 for last item, etc.) for the text range.
		/// </summary>
		public SpecialContentsEntry? Special { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(ContentsEntryIdDto? other) => other != null && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && Id == other.Id && Saved == other.Saved && ServiceDataUtility.AreEquivalentDtos(Position, other.Position) && Special == other.Special;
	}
}
