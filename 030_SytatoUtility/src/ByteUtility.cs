using System;
using System.Text;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for bytes.
	/// </summary>
	public static class ByteUtility
	{
		/// <summary>
		/// Renders the bytes as uppercase hex digits with no separators, e.g. "0A1B".
		/// </summary>
		public static string ToString(byte[] bytes)
		{
			if (bytes == null)
				throw new ArgumentNullException("bytes");
			var sb = new StringBuilder(bytes.Length * 2);
			foreach (byte by in bytes)
				sb.Append(c_strHexDigits[by >> 4]).Append(c_strHexDigits[by & 0xF]);
			return sb.ToString();
		}

		const string c_strHexDigits = "0123456789ABCDEF";
	}
}
