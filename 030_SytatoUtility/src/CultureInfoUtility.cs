using System.Globalization;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for <see cref="CultureInfo"/>.
	/// </summary>
	public static class CultureInfoUtility
	{
		/// <summary>
		/// Returns the specific culture for the language (e.g. "en" gives en-US); an unknown language gives the invariant
		/// culture.
		/// </summary>
		public static CultureInfo CreateSpecificCulture(LanguageName language)
		{
			return language.CreateSpecificCulture();
		}

		/// <summary>
		/// As the <see cref="LanguageName"/> overload, for a culture name.
		/// </summary>
		public static CultureInfo CreateSpecificCulture(string name)
		{
			return CreateSpecificCulture(new LanguageName(name));
		}
	}
}
