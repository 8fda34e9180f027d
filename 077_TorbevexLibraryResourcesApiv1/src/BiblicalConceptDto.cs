using System.Collections.Generic;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BiblicalConceptDto : global::Facility.Core.ServiceDto<BiblicalConceptDto>
{
	public BiblicalConceptDto()
	{
	}

	public BiblicalConceptKind? ConceptKind { get; set; }
	public string? ConceptKindLabel { get; set; }
	public IReadOnlyList<string>? KeyReferences { get; set; }
	public string? Term { get; set; }
	public IReadOnlyList<string>? OtherTerms { get; set; }
	public IReadOnlyList<string>? RelatedBiblicalEntities { get; set; }
	public NamedTextDto? NamedText { get; set; }
	public IReadOnlyList<DictionaryLinkDto>? DictionaryLinks { get; set; }
	public IReadOnlyList<string>? WordSenses { get; set; }

	public override bool IsEquivalentTo(BiblicalConceptDto? other)
	{
		if (other is null)
			return false;

		if (ConceptKind != other.ConceptKind)
			return false;
		if (ConceptKindLabel != other.ConceptKindLabel)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(KeyReferences, other.KeyReferences))
			return false;
		if (Term != other.Term)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(OtherTerms, other.OtherTerms))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(RelatedBiblicalEntities, other.RelatedBiblicalEntities))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(NamedText, other.NamedText))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(DictionaryLinks, other.DictionaryLinks))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(WordSenses, other.WordSenses))
			return false;

		return true;
	}
}
