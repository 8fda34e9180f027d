using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Reference resource biography information.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class BiographyDto : ServiceDto<BiographyDto>
	{
		public BiographyDto()
		{
		}
		/// <summary>
		/// Gets or sets the equivalent concept of the biography
		/// </summary>
		public string? EquivalentConcept { get; set; }
		/// <summary>
		/// Gets or sets the gender of the biographical entity
		/// </summary>
		public BiblicalPersonGender? Gender { get; set; }
		/// <summary>
		/// Gets or sets the birthdate description
		/// </summary>
		public string? BirthDate { get; set; }
		/// <summary>
		/// Gets or sets the deathdate description
		/// </summary>
		public string? DeathDate { get; set; }
		/// <summary>
		/// Gets or sets a readonly list of biographical roles
		/// </summary>
		public IReadOnlyList<BiographyRoleDto>? Roles { get; set; }
		/// <summary>
		/// Gets or sets a readonly list of biographical timeline events
		/// </summary>
		public IReadOnlyList<string>? TimelineEvents { get; set; }
		/// <summary>
		/// Gets or sets a readonly list of biographical quotations
		/// </summary>
		public IReadOnlyList<BiographyQuotationDto>? Quotations { get; set; }

		public override bool IsEquivalentTo(BiographyDto? other) => other is object &&
			EquivalentConcept == other.EquivalentConcept &&
			Gender == other.Gender &&
			BirthDate == other.BirthDate &&
			DeathDate == other.DeathDate &&
			ServiceDataUtility.AreEquivalentFieldValues(Roles, other.Roles) &&
			ServiceDataUtility.AreEquivalentFieldValues(TimelineEvents, other.TimelineEvents) &&
			ServiceDataUtility.AreEquivalentFieldValues(Quotations, other.Quotations);
	}
}
