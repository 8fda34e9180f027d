using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// What the library knows of a resource's languages.
	/// </summary>
	public static class LanguageUtility
	{
		/// <summary>
		/// True for the original languages of the Bible the word study reads (Hebrew, Aramaic, Syriac and Greek, in any
		/// region).
		/// </summary>
		public static bool IsOriginalLanguage(LanguageName language)
		{
			return language.Language != null && s_originalLanguages.Contains(language.Language);
		}

		static readonly HashSet<string> s_originalLanguages = new HashSet<string> { "he", "arc", "syr", "el" };
	}
}
