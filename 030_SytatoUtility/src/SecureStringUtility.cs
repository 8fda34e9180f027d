using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Sytato.Utility
{
	/// <summary>
	/// Converts between <see cref="SecureString"/> and <see cref="string"/>.
	/// </summary>
	public static class SecureStringUtility
	{
		/// <summary>
		/// Returns a read-only secure string holding the text; null gives null.
		/// </summary>
		public static SecureString FromString(string value)
		{
			if (value == null)
				return null;
			var secure = new SecureString();
			foreach (char ch in value)
				secure.AppendChar(ch);
			secure.MakeReadOnly();
			return secure;
		}

		/// <summary>
		/// Returns the text of the secure string; null gives null.
		/// </summary>
		public static string ToString(SecureString value)
		{
			if (value == null)
				return null;
			IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
			try
			{
				return Marshal.PtrToStringUni(ptr, value.Length);
			}
			finally
			{
				Marshal.ZeroFreeGlobalAllocUnicode(ptr);
			}
		}

		/// <summary>
		/// Returns a read-only copy of the secure string; null gives null.
		/// </summary>
		public static SecureString CopyAsReadOnly(SecureString value)
		{
			if (value == null)
				return null;
			SecureString copy = value.Copy();
			copy.MakeReadOnly();
			return copy;
		}
	}
}
