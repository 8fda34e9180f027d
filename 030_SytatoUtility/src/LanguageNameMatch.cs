/*
 * Outcomes of comparing two language names, ranging from no match through empty, neutral or region
 * differences to identical.
 */
namespace Sytato.Utility {
	public enum LanguageNameMatch {
		None,
		DifferentLanguages,
		FirstEmpty,
		SecondEmpty,
		DifferentRegions,
		FirstNeutral,
		SecondNeutral,
		Identical
	}
}
