using System.Collections.Generic;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Data for a reference entity with id, kind, title, and description.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ReferenceEntityDto : ServiceDto<ReferenceEntityDto>
	{
		public ReferenceEntityDto()
		{
		}

		/// <summary>
		/// unique id for the reference entity e.g. "sb/person/jesus-christ-1"
		/// </summary>
		public string Reference { get; set; }
		public ResourceIdDto Resource { get; set; }
		public ReferenceEntityKind? Kind { get; set; }
		public string Language { get; set; }
		public string Title { get; set; }
		public IReadOnlyList<string> OtherTitles { get; set; }
		public string Description { get; set; }
		public string DescriptionRichText { get; set; }
		public double? Rank { get; set; }
		public double? InversePericopeFrequency { get; set; }
		public IReadOnlyList<string> RelatedConcepts { get; set; }
		public IReadOnlyList<RelationshipGroupDto> RelationshipGroups { get; set; }
		public IReadOnlyList<SeeAlsoEntityDto> SeeAlsoEntities { get; set; }
		public IReadOnlyList<WebLinkDto> SeeAlsoLinks { get; set; }
		public IReadOnlyList<LemmaSetDto> LemmaSets { get; set; }
		public IReadOnlyList<ReferenceEntitySubkindDto> Subkinds { get; set; }
		public IReadOnlyList<string> EquivalentReferences { get; set; }
		public IReadOnlyList<MediaLinkDto> MediaLinks { get; set; }
		public BiblicalPersonDto BiblicalPerson { get; set; }
		public BiblicalPlaceDto BiblicalPlace { get; set; }
		public BiblicalThingDto BiblicalThing { get; set; }
		public BiblicalEventDto BiblicalEvent { get; set; }
		public BiblicalConceptDto BiblicalConcept { get; set; }
		public TimelineEventDto TimelineEvent { get; set; }
		public PreachingThemeDto PreachingTheme { get; set; }
		public BiographyDto Biography { get; set; }
		public CulturalConceptDto CulturalConcept { get; set; }
		public WordSenseDto WordSense { get; set; }

		public override bool IsEquivalentTo(ReferenceEntityDto other)
		{
			return other != null
				&& Reference == other.Reference
				&& ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource)
				&& Kind == other.Kind
				&& Language == other.Language
				&& Title == other.Title
				&& ServiceDataUtility.AreEquivalentFieldValues(OtherTitles, other.OtherTitles)
				&& Description == other.Description
				&& DescriptionRichText == other.DescriptionRichText
				&& Rank == other.Rank
				&& InversePericopeFrequency == other.InversePericopeFrequency
				&& ServiceDataUtility.AreEquivalentFieldValues(RelatedConcepts, other.RelatedConcepts)
				&& ServiceDataUtility.AreEquivalentFieldValues(RelationshipGroups, other.RelationshipGroups)
				&& ServiceDataUtility.AreEquivalentFieldValues(SeeAlsoEntities, other.SeeAlsoEntities)
				&& ServiceDataUtility.AreEquivalentFieldValues(SeeAlsoLinks, other.SeeAlsoLinks)
				&& ServiceDataUtility.AreEquivalentFieldValues(LemmaSets, other.LemmaSets)
				&& ServiceDataUtility.AreEquivalentFieldValues(Subkinds, other.Subkinds)
				&& ServiceDataUtility.AreEquivalentFieldValues(EquivalentReferences, other.EquivalentReferences)
				&& ServiceDataUtility.AreEquivalentFieldValues(MediaLinks, other.MediaLinks)
				&& ServiceDataUtility.AreEquivalentDtos(BiblicalPerson, other.BiblicalPerson)
				&& ServiceDataUtility.AreEquivalentDtos(BiblicalPlace, other.BiblicalPlace)
				&& ServiceDataUtility.AreEquivalentDtos(BiblicalThing, other.BiblicalThing)
				&& ServiceDataUtility.AreEquivalentDtos(BiblicalEvent, other.BiblicalEvent)
				&& ServiceDataUtility.AreEquivalentDtos(BiblicalConcept, other.BiblicalConcept)
				&& ServiceDataUtility.AreEquivalentDtos(TimelineEvent, other.TimelineEvent)
				&& ServiceDataUtility.AreEquivalentDtos(PreachingTheme, other.PreachingTheme)
				&& ServiceDataUtility.AreEquivalentDtos(Biography, other.Biography)
				&& ServiceDataUtility.AreEquivalentDtos(CulturalConcept, other.CulturalConcept)
				&& ServiceDataUtility.AreEquivalentDtos(WordSense, other.WordSense);
		}
	}
}
