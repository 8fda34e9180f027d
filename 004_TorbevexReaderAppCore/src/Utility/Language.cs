using System;
using System.Linq;
using System.Reflection;
using Sytato.Globalization;
using Sytato.Utility;
using Lorvinix.DocumentSharing.Client.Dtos;

namespace Torbevex.ReaderApp.Core.Utility
{
	/// <summary>
	/// Language related utility functions
	/// </summary>
	public static class Language
	{
		/// <summary>
		/// Gets the current supported language name
		/// </summary>
		/// <returns></returns>
		public static LanguageName GetSupportedLanguageName()
		{
			// Every public field of LanguageKinds counts as a supported language name, so a field
			// added there becomes supported.
			var allSupportedLanguages = typeof(LanguageKinds)
				.GetFields()
				.Select(f => f.GetValue(f).ToString()) // returns the value of the const field
				.ToReadOnlyCollection();

			var bestMatch = Culture.Current.LanguageName;

			// Falls back once to the parent culture, e.g. a region variant whose full name is not
			// listed tries its parent.
			if (!allSupportedLanguages.Contains(bestMatch.FullName))
			{
				var parent = Culture.Current.FormatCultureInfo.Parent;
				if (parent != null)
					bestMatch = Culture.Create(parent).LanguageName;
			}

			// Neutral means no supported match, even after the parent fallback.
			return allSupportedLanguages.Contains(bestMatch.FullName) ? bestMatch : LanguageName.Neutral;
		}
	}
}
