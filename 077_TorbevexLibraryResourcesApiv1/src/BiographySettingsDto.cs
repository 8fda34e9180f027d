using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Common biography settings.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class BiographySettingsDto : ServiceDto<BiographySettingsDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="BiographySettingsDto"/> type.
		/// </summary>
		public BiographySettingsDto()
		{
		}

		/// <summary>
		/// Include the "equivalenceMatch" field.
		/// </summary>
		public bool? EquivalentConceptField { get; set; }

		/// <summary>
		/// Include the "gender" field.
		/// </summary>
		public bool? GenderField { get; set; }

		/// <summary>
		/// Include the "birthDate" field.
		/// </summary>
		public bool? BirthDateField { get; set; }

		/// <summary>
		/// Include the "deathDate" field.
		/// </summary>
		public bool? DeathDateField { get; set; }

		/// <summary>
		/// Include the "roles" field.
		/// </summary>
		public bool? RolesField { get; set; }

		/// <summary>
		/// Include the "timelineEvents" field.
		/// </summary>
		public bool? TimelineEventsField { get; set; }

		/// <summary>
		/// Settings used to determine the response.
		/// </summary>
		public BiographyQuotationSettingsDto? QuotationsSettings { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(BiographySettingsDto? other) => other != null && EquivalentConceptField == other.EquivalentConceptField && GenderField == other.GenderField && BirthDateField == other.BirthDateField && DeathDateField == other.DeathDateField && RolesField == other.RolesField && TimelineEventsField == other.TimelineEventsField && ServiceDataUtility.AreEquivalentDtos(QuotationsSettings, other.QuotationsSettings);
	}
}
