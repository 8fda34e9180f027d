using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A dictionary link.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class DictionaryLinkDto : ServiceDto<DictionaryLinkDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="DictionaryLinkDto"/> type.
		/// </summary>
		public DictionaryLinkDto()
		{
		}

		/// <summary>
		/// The position to navigate to.
		/// </summary>
		public PositionDto? Position { get; set; }

		/// <summary>
		/// The link headword, suitable for display.
		/// </summary>
		public string? Headword { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(DictionaryLinkDto? other) => other != null && ServiceDataUtility.AreEquivalentDtos(Position, other.Position) && Headword == other.Headword;
	}
}
