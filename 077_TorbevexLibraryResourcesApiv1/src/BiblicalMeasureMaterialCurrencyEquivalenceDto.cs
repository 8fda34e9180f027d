using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BiblicalMeasureMaterialCurrencyEquivalenceDto : global::Facility.Core.ServiceDto<BiblicalMeasureMaterialCurrencyEquivalenceDto>
{
	public BiblicalMeasureMaterialCurrencyEquivalenceDto()
	{
	}

	public string? MaterialTitle { get; set; }
	public BiblicalMeasureCurrencyEquivalenceDto? CurrencyEquivalence { get; set; }

	public override bool IsEquivalentTo(BiblicalMeasureMaterialCurrencyEquivalenceDto? other)
	{
		if (other is null)
			return false;

		if (MaterialTitle != other.MaterialTitle)
			return false;
		if (!global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(CurrencyEquivalence, other.CurrencyEquivalence))
			return false;

		return true;
	}
}
