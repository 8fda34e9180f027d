using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.Utility
{
	/// <summary>
	/// Typed helpers for enums. Parsing accepts member names (comma-separated for flags), not numbers.
	/// </summary>
	public static class EnumUtility
	{
		/// <summary>
		/// Returns the members of the enum in value order.
		/// </summary>
		public static ReadOnlyCollection<T> GetValues<T>() where T : struct
		{
			return Enum.GetValues(typeof(T)).Cast<T>().ToList().AsReadOnly();
		}

		/// <exception cref="FormatException">The text is not a member name.</exception>
		public static T Parse<T>(string value) where T : struct
		{
			return Parse<T>(value, CaseSensitivity.CaseSensitive);
		}

		/// <exception cref="FormatException">The text is not a member name.</exception>
		public static T Parse<T>(string value, CaseSensitivity caseSensitivity) where T : struct
		{
			T result;
			if (!TryParse(value, caseSensitivity, out result))
				throw new FormatException(string.Format("'{0}' is not a member of {1}.", value, typeof(T).Name));
			return result;
		}

		public static T? TryParse<T>(string value) where T : struct
		{
			return TryParse<T>(value, CaseSensitivity.CaseSensitive);
		}

		public static T? TryParse<T>(string value, CaseSensitivity caseSensitivity) where T : struct
		{
			T result;
			return TryParse(value, caseSensitivity, out result) ? result : default(T?);
		}

		public static bool TryParse<T>(string value, out T result) where T : struct
		{
			return TryParse(value, CaseSensitivity.CaseSensitive, out result);
		}

		public static bool TryParse<T>(string value, CaseSensitivity caseSensitivity, out T result) where T : struct
		{
			result = default(T);
			if (string.IsNullOrWhiteSpace(value))
				return false;
			string strTrimmed = value.Trim();
			if (char.IsDigit(strTrimmed[0]) || strTrimmed[0] == '-' || strTrimmed[0] == '+')
				return false;
			return Enum.TryParse(strTrimmed, caseSensitivity != CaseSensitivity.CaseSensitive, out result);
		}
	}
}
