/*
 * Enumerations for measures: currencies, metric or imperial equivalence, monetary kinds pairing a
 * currency with a metal, measure subkinds and weighed materials.
 */
namespace Sytato.DigitalLibrary.Resources.Things {
	public enum MeasureCurrencyKind {
		Usd, Euro
	}

	public enum MeasureEquivalenceKind {
		Metric, Imperial
	}

	public enum MeasureMonetaryKind {
		Usd, UsdGold, UsdSilver, UsdBronze, Euro, EuroGold, EuroSilver, EuroBronze
	}

	public enum MeasureSubkind {
		Area, Distance, DryVolume, LiquidVolume, MonetaryValue, Weight, WeightMoney
	}

	public enum MeasureWeighedMaterialKind {
		None, Gold, Silver, Bronze
	}
}
