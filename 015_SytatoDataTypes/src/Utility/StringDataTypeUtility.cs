/*
 * Normalizes text for suggestions by folding it through StringFolder.Index.
 */
namespace Sytato.DataTypes.Utility
{
	internal static class StringDataTypeUtility
	{
		public static string NormalizeForSuggestion(string input)
		{
			return global::Sytato.Globalization.StringFolder.Index.Fold(input);
		}

	}
}
