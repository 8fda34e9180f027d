using System;
using Sytato.Utility;

namespace Sytato.Globalization
{
	public static class StringFoldingUtility
	{
		/// <summary>
		/// Whether two folded strings are the same text. The fold maps tell what folding changed
		/// in each; they are for ranking and take no part in equivalence.
		/// </summary>
		public static bool AreEquivalent(string folded1, byte[] foldMap1, string folded2, byte[] foldMap2)
		{
			return string.Equals(folded1, folded2, StringComparison.Ordinal);
		}

		/// <summary>
		/// Scores candidates against the entered text: 4 the same, 3 the same but for case, 2 the
		/// same once folded, 1 starting with the folded text, else 0.
		/// </summary>
		public static Func<string, int> GetMatchScoreDelegate(string enteredText)
		{
			if (enteredText == null)
				throw new ArgumentNullException("enteredText");
			string foldedEntered = StringFolder.Default.Fold(enteredText);
			return text =>
			{
				if (text == null)
					return 0;
				if (string.Equals(text, enteredText, StringComparison.Ordinal))
					return 4;
				if (string.Equals(text, enteredText, StringComparison.OrdinalIgnoreCase))
					return 3;
				string folded = StringFolder.Default.Fold(text);
				if (folded == foldedEntered)
					return 2;
				return folded.StartsWith(foldedEntered, StringComparison.Ordinal) ? 1 : 0;
			};
		}
	}
}
