using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// The settings for retrieving reference entity information.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ReferenceEntitySettingsDto : ServiceDto<ReferenceEntitySettingsDto>
	{
		public ReferenceEntitySettingsDto()
		{
		}

		public string Language { get; set; }
		public bool? TitleField { get; set; }
		public bool? OtherTitlesField { get; set; }
		public bool? DescriptionField { get; set; }
		public bool? DescriptionRichTextField { get; set; }
		public bool? RankField { get; set; }
		public bool? InversePericopeFrequencyField { get; set; }
		public bool? RelatedConceptsField { get; set; }
		public bool? RelationshipGroupsField { get; set; }
		public bool? SeeAlsoEntitiesField { get; set; }
		public bool? SeeAlsoLinksField { get; set; }
		public LemmaSetSettingsDto LemmaSetsSettings { get; set; }
		public bool? SubkindsField { get; set; }
		public bool? EquivalentReferencesField { get; set; }
		public int? MediaLinksLimit { get; set; }
		public BiblicalPersonSettingsDto BiblicalPersonSettings { get; set; }
		public BiblicalPlaceSettingsDto BiblicalPlaceSettings { get; set; }
		public BiblicalThingSettingsDto BiblicalThingSettings { get; set; }
		public BiblicalEventSettingsDto BiblicalEventSettings { get; set; }
		public BiblicalConceptSettingsDto BiblicalConceptSettings { get; set; }
		public TimelineEventSettingsDto TimelineEventSettings { get; set; }
		public PreachingThemeSettingsDto PreachingThemeSettings { get; set; }
		public BiographySettingsDto BiographySettings { get; set; }
		public CulturalConceptSettingsDto CulturalConceptSettings { get; set; }
		public WordSenseSettingsDto WordSenseSettings { get; set; }

		public override bool IsEquivalentTo(ReferenceEntitySettingsDto other)
		{
			return other != null
				&& Language == other.Language
				&& TitleField == other.TitleField
				&& OtherTitlesField == other.OtherTitlesField
				&& DescriptionField == other.DescriptionField
				&& DescriptionRichTextField == other.DescriptionRichTextField
				&& RankField == other.RankField
				&& InversePericopeFrequencyField == other.InversePericopeFrequencyField
				&& RelatedConceptsField == other.RelatedConceptsField
				&& RelationshipGroupsField == other.RelationshipGroupsField
				&& SeeAlsoEntitiesField == other.SeeAlsoEntitiesField
				&& SeeAlsoLinksField == other.SeeAlsoLinksField
				&& ServiceDataUtility.AreEquivalentDtos(LemmaSetsSettings, other.LemmaSetsSettings)
				&& SubkindsField == other.SubkindsField
				&& EquivalentReferencesField == other.EquivalentReferencesField
				&& MediaLinksLimit == other.MediaLinksLimit
				&& ServiceDataUtility.AreEquivalentDtos(BiblicalPersonSettings, other.BiblicalPersonSettings)
				&& ServiceDataUtility.AreEquivalentDtos(BiblicalPlaceSettings, other.BiblicalPlaceSettings)
				&& ServiceDataUtility.AreEquivalentDtos(BiblicalThingSettings, other.BiblicalThingSettings)
				&& ServiceDataUtility.AreEquivalentDtos(BiblicalEventSettings, other.BiblicalEventSettings)
				&& ServiceDataUtility.AreEquivalentDtos(BiblicalConceptSettings, other.BiblicalConceptSettings)
				&& ServiceDataUtility.AreEquivalentDtos(TimelineEventSettings, other.TimelineEventSettings)
				&& ServiceDataUtility.AreEquivalentDtos(PreachingThemeSettings, other.PreachingThemeSettings)
				&& ServiceDataUtility.AreEquivalentDtos(BiographySettings, other.BiographySettings)
				&& ServiceDataUtility.AreEquivalentDtos(CulturalConceptSettings, other.CulturalConceptSettings)
				&& ServiceDataUtility.AreEquivalentDtos(WordSenseSettings, other.WordSenseSettings);
		}
	}
}
