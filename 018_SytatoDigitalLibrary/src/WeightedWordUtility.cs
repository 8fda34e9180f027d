using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.Globalization;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Weighs the words of texts by how often they occur.
	/// </summary>
	public static class WeightedWordUtility
	{
		/// <summary>
		/// The words of the texts, case folded in the culture, weighted by their number of
		/// occurrences, most important first (ties in the culture's order); at most nMaxWords.
		/// </summary>
		public static IEnumerable<WeightedWord> GetImportantWords(IEnumerable<string> seqContent, Culture culture, int nMaxWords)
		{
			var textInfo = culture.FormatCultureInfo.TextInfo;
			return seqContent
				.SelectMany(strContent => s_reWord.Matches(strContent ?? "").Cast<Match>().Select(x => x.Value))
				.GroupBy(strWord => textInfo.ToLower(strWord))
				.Select(group => new WeightedWord(group.GroupBy(x => x).Select(x => new WordVariant(x.Key, x.Count())), group.Count()))
				.OrderByDescending(x => x.Weight)
				.ThenBy(x => x.Content, culture.StringComparerIgnoreCase)
				.Take(nMaxWords)
				.ToList();
		}

		/// <summary>
		/// The lemmas of the passages' words weighted by their number of occurrences, most important first (ties in
		/// the culture's order of their most frequent word); each with the words it occurs as; at most nMaxWords.
		/// </summary>
		public static IEnumerable<WeightedLemma> GetImportantLemmas(IEnumerable<IEnumerable<WordLemma>> seqPassages, Culture culture, int nMaxWords)
		{
			return seqPassages
				.SelectMany(seqLemmas => seqLemmas)
				.Where(lemma => lemma.LemmaReference != null)
				.GroupBy(lemma => lemma.LemmaReference)
				.Select(group => new WeightedLemma(group.Key, new WeightedWord(group.GroupBy(x => x.Word).Select(x => new WordVariant(x.Key, x.Count())), group.Count())))
				.OrderByDescending(x => x.WeightedWord.Weight)
				.ThenBy(x => x.WeightedWord.Content, culture.StringComparerIgnoreCase)
				.Take(nMaxWords)
				.ToList();
		}

		static readonly Regex s_reWord = new Regex(@"[\p{L}\p{M}]+(['\u2019][\p{L}\p{M}]+)*", RegexOptions.CultureInvariant);
	}
}
