using System;
using System.Globalization;
using System.Text;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for <see cref="StringBuilder"/>.
	/// </summary>
	public static class StringBuilderUtility
	{
		/// <summary>
		/// Appends the string formatted with the invariant culture.
		/// </summary>
		public static StringBuilder AppendFormatInvariant(this StringBuilder builder, string format, params object[] args)
		{
			return builder.AppendFormat(CultureInfo.InvariantCulture, format, args);
		}

		/// <summary>
		/// Appends the value formatted with the invariant culture.
		/// </summary>
		public static StringBuilder AppendInvariant<T>(this StringBuilder builder, T value)
			where T : IFormattable
		{
			return builder.Append(value.ToString(null, CultureInfo.InvariantCulture));
		}
	}
}
