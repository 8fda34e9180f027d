using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Sytato.Globalization
{
	/// <summary>
	/// Titles that users give to their documents, folders and favorites: normalizing, comparing,
	/// filtering and making them unique.
	/// </summary>
	public static class UserTitleUtility
	{
		/// <summary>
		/// Trims the title and turns each run of white space into one space; null gives "".
		/// </summary>
		public static string NormalizeTitle(string title)
		{
			return title == null ? "" : s_reWhiteSpace.Replace(title.Trim(), " ");
		}

		/// <summary>
		/// Whether two titles are the same once normalized, ignoring case.
		/// </summary>
		public static bool AreTitlesEquivalent(string title1, string title2)
		{
			return Culture.Current.StringComparerIgnoreCase.Compare(NormalizeTitle(title1), NormalizeTitle(title2)) == 0;
		}

		/// <summary>
		/// Whether every word of the (normalized) filter occurs in the title, ignoring case and
		/// marks; an empty filter matches every title.
		/// </summary>
		public static bool TitleMatchesFilter(string title, string normalizedFilter)
		{
			if (string.IsNullOrEmpty(normalizedFilter))
				return true;
			if (title == null)
				return false;
			CompareInfo compareInfo = Culture.Current.FormatCultureInfo.CompareInfo;
			return normalizedFilter.Split(' ').All(word => compareInfo.IndexOf(title, word, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0);
		}

		/// <summary>
		/// Whether every word of the (normalized) filter occurs in the title, ignoring case and marks as the culture
		/// compares them; an empty filter matches every title.
		/// </summary>
		public static bool TitleMatchesFilter(string title, string normalizedFilter, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(normalizedFilter))
				return true;
			if (title == null)
				return false;
			return normalizedFilter.Split(' ').All(word => culture.CompareInfo.IndexOf(title, word, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0);
		}

		/// <summary>
		/// The title itself if it is not taken, else the first of "title (2)", "title (3)" … that
		/// is not.
		/// </summary>
		public static string ResolveDuplicateTitle(string title, Func<string, bool> isTaken)
		{
			if (title == null)
				throw new ArgumentNullException("title");
			if (isTaken == null)
				throw new ArgumentNullException("isTaken");
			string candidate = title;
			for (int nNumber = 2; isTaken(candidate); nNumber++)
				candidate = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", title, nNumber);
			return candidate;
		}

		static readonly Regex s_reWhiteSpace = new Regex(@"\s+", RegexOptions.CultureInvariant);
	}
}
