using System.CodeDom.Compiler;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// References settings for cultural concept searches.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CulturalConceptReferencesSettingsDto : ServiceDto<CulturalConceptReferencesSettingsDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="CulturalConceptReferencesSettingsDto"/> type.
		/// </summary>
		public CulturalConceptReferencesSettingsDto()
		{
		}

		/// <summary>
		/// The maximum number of items to retrieve.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// The item offset to start from (for supporting paged retrieval).
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// Indicates that a parsed Bible reference should be included for each reference.
		/// </summary>
		public bool? Bible { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(CulturalConceptReferencesSettingsDto? other) => other != null && Limit == other.Limit && Offset == other.Offset && Bible == other.Bible;
	}
}
