using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A cultural concept.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CulturalConceptDto : ServiceDto<CulturalConceptDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="CulturalConceptDto"/> type.
		/// </summary>
		public CulturalConceptDto()
		{
		}

		/// <summary>
		/// The URIs of concepts that have the same sense as this concept.
		/// </summary>
		public IReadOnlyList<string>? EquivalentSenses { get; set; }

		/// <summary>
		/// The URIs of concepts that are related to this concept.
		/// </summary>
		public IReadOnlyList<string>? RelatedSenses { get; set; }

		/// <summary>
		/// Alternative terms for this concept.
		/// </summary>
		public IReadOnlyList<string>? AlternateLabels { get; set; }

		/// <summary>
		/// References to the Bible text that this concept is derived from.
		/// </summary>
		public IReadOnlyList<string>? References { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(CulturalConceptDto? other) => other != null && ServiceDataUtility.AreEquivalentFieldValues(EquivalentSenses, other.EquivalentSenses) && ServiceDataUtility.AreEquivalentFieldValues(RelatedSenses, other.RelatedSenses) && ServiceDataUtility.AreEquivalentFieldValues(AlternateLabels, other.AlternateLabels) && ServiceDataUtility.AreEquivalentFieldValues(References, other.References);
	}
}
