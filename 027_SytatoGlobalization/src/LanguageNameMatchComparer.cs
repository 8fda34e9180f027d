using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.Globalization
{
	/// <summary>
	/// Orders language names by how well they match a target language, worst first: another
	/// language, then no language, then another region, then no region, then the same name.
	/// </summary>
	public sealed class LanguageNameMatchComparer : IComparer<LanguageName>
	{
		public LanguageNameMatchComparer(LanguageName target)
		{
			m_target = target;
		}

		public int Compare(LanguageName x, LanguageName y)
		{
			return GetMatch(m_target, x).CompareTo(GetMatch(m_target, y));
		}

		/// <summary>
		/// How the second name matches the first.
		/// </summary>
		public static LanguageNameMatch GetMatch(LanguageName first, LanguageName second)
		{
			if (first == second)
				return LanguageNameMatch.Identical;
			if (first == LanguageName.Neutral)
				return LanguageNameMatch.FirstEmpty;
			if (second == LanguageName.Neutral)
				return LanguageNameMatch.SecondEmpty;
			if (!string.Equals(first.Language, second.Language, System.StringComparison.OrdinalIgnoreCase))
				return LanguageNameMatch.DifferentLanguages;
			if (first.Region.Length == 0)
				return LanguageNameMatch.FirstNeutral;
			if (second.Region.Length == 0)
				return LanguageNameMatch.SecondNeutral;
			return LanguageNameMatch.DifferentRegions;
		}

		readonly LanguageName m_target;
	}
}
