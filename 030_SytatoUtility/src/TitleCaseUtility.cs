using System.Globalization;

namespace Sytato.Utility
{
	/// <summary>
	/// Title casing by the rules of a culture.
	/// </summary>
	public static class TitleCaseUtility
	{
		/// <summary>
		/// The text with the first letter of each word upper case and the rest lower case (words all in upper case
		/// are left as they are), by the culture's casing rules.
		/// </summary>
		public static string ToTitleCase(string text, CultureInfo culture)
		{
			return text == null ? null : culture.TextInfo.ToTitleCase(text);
		}
	}
}
