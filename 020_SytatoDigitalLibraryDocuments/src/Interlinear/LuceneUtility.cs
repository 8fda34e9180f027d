using System;

namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	/// <summary>
	/// Term matching of interlinear values the way the index compares its terms.
	/// </summary>
	internal static class LuceneUtility
	{
		/// <summary>
		/// Whether a candidate term (folded as the search asks) matches the value, as written or in its indexed
		/// (folded) form.
		/// </summary>
		public static bool DoesTermMatch(string value, string foldedValue, string candidateFoldedValue)
		{
			return string.Equals(candidateFoldedValue, value, StringComparison.Ordinal) ||
				(foldedValue != null && string.Equals(candidateFoldedValue, foldedValue, StringComparison.Ordinal));
		}
	}
}
