using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BiblicalMeasureCurrencyEquivalenceDto : global::Facility.Core.ServiceDto<BiblicalMeasureCurrencyEquivalenceDto>
{
	public BiblicalMeasureCurrencyEquivalenceDto()
	{
	}

	public string? Currency { get; set; }
	public string? CurrencySymbol { get; set; }
	public double? Value { get; set; }

	public override bool IsEquivalentTo(BiblicalMeasureCurrencyEquivalenceDto? other)
	{
		if (other is null)
			return false;

		if (Currency != other.Currency)
			return false;
		if (CurrencySymbol != other.CurrencySymbol)
			return false;
		if (Value != other.Value)
			return false;

		return true;
	}
}
