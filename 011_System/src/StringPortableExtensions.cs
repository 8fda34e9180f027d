/*
 * Adds string extensions for Unicode normalization, with or without an explicit form, each passing
 * the call straight to string's own Normalize.
 */
using System.Text;


namespace System
{
	public static class StringPortableExtensions
	{
		public static string Normalize(this string value)
		{
			return value.Normalize();
		}

		public static string Normalize(this string value, NormalizationForm normalizationForm)
		{
			return value.Normalize(normalizationForm);
		}
	}
}
