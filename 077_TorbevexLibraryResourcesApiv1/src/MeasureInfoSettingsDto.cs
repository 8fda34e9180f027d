using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Measure info settings Dto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class MeasureInfoSettingsDto
		: ServiceDto<MeasureInfoSettingsDto>
	{
		/// <summary>
		/// Currency.
		/// </summary>
		public string Currency { get; set; }

		/// <summary>
		/// Whether to return pluralized titles.
		/// </summary>
		/// <remarks>The default is to return singular titles.</remarks>
		public bool? PluralTitleField { get; set; }

		/// <summary>
		/// Whether to return metric unit equivalence.
		/// </summary>
		public bool? MetricUnitEquivalenceField { get; set; }

		/// <summary>
		/// Whether to return imperial unit equivalence.
		/// </summary>
		public bool? ImperialUnitEquivalenceField { get; set; }

		/// <summary>
		/// Whether to return currency equivalence.
		/// </summary>
		/// <remarks>Currency must be specified.</remarks>
		public bool? CurrencyEquivalenceField { get; set; }

		/// <summary>
		/// Whether to return material currency equivalences.
		/// </summary>
		public bool? MaterialCurrencyEquivalencesField { get; set; }

		/// <summary>
		/// Whether to return quantity relative to other units.
		/// </summary>
		public bool? RelativeEquivalencesField { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(MeasureInfoSettingsDto other)
		{
			return other != null &&
				Currency == other.Currency &&
				PluralTitleField == other.PluralTitleField &&
				MetricUnitEquivalenceField == other.MetricUnitEquivalenceField &&
				ImperialUnitEquivalenceField == other.ImperialUnitEquivalenceField &&
				CurrencyEquivalenceField == other.CurrencyEquivalenceField &&
				MaterialCurrencyEquivalencesField == other.MaterialCurrencyEquivalencesField &&
				RelativeEquivalencesField == other.RelativeEquivalencesField;
		}
	}
}
