using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BiblicalConceptSettingsDto : global::Facility.Core.ServiceDto<BiblicalConceptSettingsDto>
{
	public BiblicalConceptSettingsDto()
	{
	}

	public bool? ConceptKindField { get; set; }
	public bool? ConceptKindLabelField { get; set; }
	public bool? KeyReferencesField { get; set; }
	public bool? TermField { get; set; }
	public bool? OtherTermsField { get; set; }
	public bool? RelatedBiblicalEntitiesField { get; set; }
	public NamedTextSettingsDto? NamedTextSettings { get; set; }
	public DictionaryLinksSettingsDto? DictionaryLinksSettings { get; set; }
	public bool? WordSensesField { get; set; }

	public override bool IsEquivalentTo(BiblicalConceptSettingsDto? other)
	{
		if (other is null)
			return false;

		if (ConceptKindField != other.ConceptKindField)
			return false;
		if (ConceptKindLabelField != other.ConceptKindLabelField)
			return false;
		if (KeyReferencesField != other.KeyReferencesField)
			return false;
		if (TermField != other.TermField)
			return false;
		if (OtherTermsField != other.OtherTermsField)
			return false;
		if (RelatedBiblicalEntitiesField != other.RelatedBiblicalEntitiesField)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(NamedTextSettings, other.NamedTextSettings))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(DictionaryLinksSettings, other.DictionaryLinksSettings))
			return false;
		if (WordSensesField != other.WordSensesField)
			return false;

		return true;
	}
}
