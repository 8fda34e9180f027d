using System;
using System.Security.Cryptography;
using System.Text;

namespace Sytato.Utility
{
	/// <summary>
	/// Encrypts text for the current user with <see cref="ProtectedData"/> (DPAPI on Windows; Mono keeps a per-user key
	/// elsewhere). The protected form is Base64.
	/// </summary>
	public static class ProtectedDataUtility
	{
		public static string Protect(string value)
		{
			return Protect(value, null);
		}

		/// <param name="value">The text to protect.</param>
		/// <param name="entropy">Extra bytes that must be given again to unprotect, or null.</param>
		public static string Protect(string value, byte[] entropy)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), entropy, DataProtectionScope.CurrentUser));
		}

		/// <exception cref="CryptographicException">The data was not protected by this user with this entropy.</exception>
		public static string Unprotect(string protectedValue)
		{
			return Unprotect(protectedValue, null);
		}

		/// <exception cref="CryptographicException">The data was not protected by this user with this entropy.</exception>
		/// <exception cref="FormatException">The text is not Base64.</exception>
		public static string Unprotect(string protectedValue, byte[] entropy)
		{
			if (protectedValue == null)
				throw new ArgumentNullException("protectedValue");
			return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(protectedValue), entropy, DataProtectionScope.CurrentUser));
		}
	}
}
