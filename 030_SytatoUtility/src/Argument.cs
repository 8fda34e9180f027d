using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Checks of a method's arguments, each named first.
	/// </summary>
	public static class Argument
	{
		/// <summary>
		/// Throws <see cref="ArgumentNullException"/> when the value is null.
		/// </summary>
		public static void ValidateIsNotNull(string strName, object value)
		{
			if (value == null)
				throw new ArgumentNullException(strName);
		}

		/// <summary>
		/// Throws <see cref="ArgumentNullException"/> when the string is null and <see cref="ArgumentException"/> when it is empty.
		/// </summary>
		public static void ValidateIsNotNullOrEmpty(string strName, string value)
		{
			if (value == null)
				throw new ArgumentNullException(strName);
			if (value.Length == 0)
				throw new ArgumentException("The string must not be empty.", strName);
		}
	}
}
