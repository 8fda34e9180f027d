using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.DigitalLibrary.Resources.LemmaList
{
	/// <summary>
	/// Orders found lemmas and roots against the prefixes the caller typed.
	/// </summary>
	internal static class LemmaListUtility
	{
		public static IEnumerable<Lemma> OrderByBestPrefixMatch(this IEnumerable<Lemma> lemmas, IEnumerable<string> prefixes)
		{
			return OrderByBestPrefixMatch(lemmas, x => x.LemmaText, prefixes);
		}

		public static IEnumerable<Root> OrderByBestPrefixMatch(this IEnumerable<Root> roots, IEnumerable<string> prefixes)
		{
			return OrderByBestPrefixMatch(roots, x => x.RootText, prefixes);
		}

		/// <summary>
		/// Texts that start with a prefix as typed come first, then those that start with it in another case, then the
		/// rest (matched only once folded); within each, shorter texts first, then in ordinal order.
		/// </summary>
		private static IEnumerable<T> OrderByBestPrefixMatch<T>(IEnumerable<T> items, Func<T, string> getText, IEnumerable<string> prefixes)
		{
			var listPrefixes = prefixes.Where(x => !string.IsNullOrEmpty(x)).ToList();
			return items
				.OrderBy(x => listPrefixes.Any(p => getText(x).StartsWith(p, StringComparison.Ordinal)) ? 0 :
					listPrefixes.Any(p => getText(x).StartsWith(p, StringComparison.OrdinalIgnoreCase)) ? 1 : 2)
				.ThenBy(x => getText(x).Length)
				.ThenBy(x => getText(x), StringComparer.Ordinal);
		}
	}
}
