using System.Collections.Generic;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BiblicalMeasureInfoDto : global::Facility.Core.ServiceDto<BiblicalMeasureInfoDto>
{
	public BiblicalMeasureInfoDto()
	{
	}

	public string? SingularTitle { get; set; }
	public string? PluralTitle { get; set; }
	public BiblicalMeasureUnitEquivalenceDto? MetricEquivalence { get; set; }
	public BiblicalMeasureUnitEquivalenceDto? ImperialEquivalence { get; set; }
	public BiblicalMeasureCurrencyEquivalenceDto? CurrencyEquivalence { get; set; }
	public IReadOnlyList<BiblicalMeasureMaterialCurrencyEquivalenceDto>? MaterialCurrencyEquivalences { get; set; }
	public IReadOnlyList<BiblicalMeasureRelativeEquivalenceDto>? RelativeEquivalences { get; set; }

	public override bool IsEquivalentTo(BiblicalMeasureInfoDto? other)
	{
		if (other is null)
			return false;

		if (SingularTitle != other.SingularTitle)
			return false;
		if (PluralTitle != other.PluralTitle)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(MetricEquivalence, other.MetricEquivalence))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(ImperialEquivalence, other.ImperialEquivalence))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(CurrencyEquivalence, other.CurrencyEquivalence))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(MaterialCurrencyEquivalences, other.MaterialCurrencyEquivalences))
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(RelativeEquivalences, other.RelativeEquivalences))
			return false;

		return true;
	}
}
