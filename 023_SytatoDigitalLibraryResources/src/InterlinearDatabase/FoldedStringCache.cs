/*
 * Caches the results of string folding so repeated text is not folded again. AreEquivalent folds
 * each raw input separately under every folding and caches the folded text together with its extra
 * bytes, with one cache per folding. GetAndFold instead feeds the output of each folding into the
 * next and caches only the final text. The two caches are separate, and neither is ever cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.InterlinearDatabase
{
	public sealed class FoldedStringCache
	{
		public FoldedStringCache(CaseSensitivity caseSensitivity, ReadOnlyCollection<StringFolding> stringFoldings)
		{
			m_caseSensitivity = caseSensitivity;
			m_stringFoldings = stringFoldings;

			// Each folding gets its own ordinal cache, so only exactly equal inputs share an
			// entry. A folding listed twice makes ToDictionary throw.
			m_foldedStringsForStringFolding = stringFoldings.ToDictionary
			(
				x => x,
				x => new Dictionary<string, FoldedString>(StringComparer.Ordinal)
			);
		}

		public bool AreEquivalent(string left, string right)
		{
			// All returns true when there are no foldings. It stops at the first folding under
			// which the pair differs, so later foldings are not computed for that call.
			return m_stringFoldings.All(stringFolding =>
			{
				var foldedStringsForStringFolding = m_foldedStringsForStringFolding[stringFolding];
				// Both sides share one cache per folding, so a string seen earlier as either
				// argument is reused.
				var leftFoldedString = foldedStringsForStringFolding.GetOrAddValue(left, input => FoldedString.Create(input, m_caseSensitivity, stringFolding));
				var rightFoldedString = foldedStringsForStringFolding.GetOrAddValue(right, input => FoldedString.Create(input, m_caseSensitivity, stringFolding));
				// Equivalence compares both the folded text and the extra bytes the folding
				// produced.
				return StringFoldingUtility.AreEquivalent
				(
					leftFoldedString.Value,
					leftFoldedString.Additional,
					rightFoldedString.Value,
					rightFoldedString.Additional
				);
			});
		}

		/// <summary>
		/// The input folded under every folding in turn (with the cache's case sensitivity), remembered for the next call.
		/// </summary>
		public string GetAndFold(string input)
		{
			// Aggregate seeds with the input, so with no foldings the input comes back unchanged.
			// With foldings A then B, the result is B(A(input)).
			return m_foldedValues.GetOrAddValue(input, x => m_stringFoldings.Aggregate(x, (text, stringFolding) =>
			{
				byte[] additional;
				// The extra bytes are dropped, and only the folded text flows into the next
				// folding and the cache.
				return stringFolding.Fold(text, m_caseSensitivity, out additional);
			}));
		}

		private sealed class FoldedString
		{
			public string Value
			{
				get { return m_value; }
			}

			public byte[] Additional
			{
				get { return m_additional; }
			}

			public static FoldedString Create(string input, CaseSensitivity caseSensitivity, StringFolding stringFolding)
			{
				byte[] additional;
				var value = stringFolding.Fold(input, caseSensitivity, out additional);
				return new FoldedString(value, additional);
			}

			private FoldedString(string value, byte[] additional)
			{
				m_value = value;
				m_additional = additional;
			}

			readonly string m_value;
			readonly byte[] m_additional;
		}

		readonly CaseSensitivity m_caseSensitivity;
		readonly ReadOnlyCollection<StringFolding> m_stringFoldings;
		readonly Dictionary<StringFolding, Dictionary<string, FoldedString>> m_foldedStringsForStringFolding;
		readonly Dictionary<string, string> m_foldedValues = new Dictionary<string, string>(StringComparer.Ordinal);
	}
}
