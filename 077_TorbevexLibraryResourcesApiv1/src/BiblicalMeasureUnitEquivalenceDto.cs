using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BiblicalMeasureUnitEquivalenceDto : global::Facility.Core.ServiceDto<BiblicalMeasureUnitEquivalenceDto>
{
	public BiblicalMeasureUnitEquivalenceDto()
	{
	}

	public string? UnitAbbreviation { get; set; }
	public double? MinimumValue { get; set; }
	public double? MaximumValue { get; set; }

	public override bool IsEquivalentTo(BiblicalMeasureUnitEquivalenceDto? other)
	{
		if (other is null)
			return false;

		if (UnitAbbreviation != other.UnitAbbreviation)
			return false;
		if (MinimumValue != other.MinimumValue)
			return false;
		if (MaximumValue != other.MaximumValue)
			return false;

		return true;
	}
}
