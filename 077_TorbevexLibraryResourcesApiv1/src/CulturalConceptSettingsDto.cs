using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Common cultural concept settings.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CulturalConceptSettingsDto : ServiceDto<CulturalConceptSettingsDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="CulturalConceptSettingsDto"/> type.
		/// </summary>
		public CulturalConceptSettingsDto()
		{
		}

		/// <summary>
		/// Include the "equivalentSenses" field.
		/// </summary>
		public bool? EquivalentSensesField { get; set; }

		/// <summary>
		/// Include the "relatedSenses" field.
		/// </summary>
		public bool? RelatedSensesField { get; set; }

		/// <summary>
		/// Include the "alternateLabels" field.
		/// </summary>
		public bool? AlternateLabelsField { get; set; }

		/// <summary>
		/// Settings to use for subordinate reference queries.
		/// </summary>
		public CulturalConceptReferencesSettingsDto? ReferencesSettings { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(CulturalConceptSettingsDto? other) => other != null && EquivalentSensesField == other.EquivalentSensesField && RelatedSensesField == other.RelatedSensesField && AlternateLabelsField == other.AlternateLabelsField && ServiceDataUtility.AreEquivalentDtos(ReferencesSettings, other.ReferencesSettings);
	}
}
