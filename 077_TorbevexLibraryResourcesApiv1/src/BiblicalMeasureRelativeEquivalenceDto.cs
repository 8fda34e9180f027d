using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1;

[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
public sealed class BiblicalMeasureRelativeEquivalenceDto : global::Facility.Core.ServiceDto<BiblicalMeasureRelativeEquivalenceDto>
{
	public BiblicalMeasureRelativeEquivalenceDto()
	{
	}

	public string? MeasureEntity { get; set; }
	public string? MeasureTitle { get; set; }
	public int? Numerator { get; set; }
	public int? Denominator { get; set; }

	public override bool IsEquivalentTo(BiblicalMeasureRelativeEquivalenceDto? other)
	{
		if (other is null)
			return false;

		if (MeasureEntity != other.MeasureEntity)
			return false;
		if (MeasureTitle != other.MeasureTitle)
			return false;
		if (Numerator != other.Numerator)
			return false;
		if (Denominator != other.Denominator)
			return false;

		return true;
	}
}
