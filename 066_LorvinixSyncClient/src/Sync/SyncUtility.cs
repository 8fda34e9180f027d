using System;
using System.Security.Cryptography;
using System.Text;

namespace Lorvinix.Sync
{
	/// <summary>
	/// Helpers for sync ids.
	/// </summary>
	public static class SyncUtility
	{
		/// <summary>
		/// The longest sync id the services accept.
		/// </summary>
		public const int MaxIdLength = 100;

		/// <summary>
		/// Turns any text into a legal sync id, the same for the same text: ASCII letters, digits and
		/// '-', '_', '.', '/', '~' stay, every other character becomes '_'; when anything was replaced, or
		/// the text is too long, '~' and a hash of the whole text are appended so that different texts keep
		/// different ids. A legal id is returned as it is, so applying this again changes nothing.
		/// </summary>
		public static string CreateLegalIdFromText(string text)
		{
			if (text == null)
				throw new ArgumentNullException(nameof(text));

			var builder = new StringBuilder(text.Length);
			bool changed = text.Length == 0;
			foreach (char ch in text)
			{
				if (IsLegalIdCharacter(ch))
				{
					builder.Append(ch);
				}
				else
				{
					builder.Append('_');
					changed = true;
				}
			}

			if (!changed && builder.Length <= MaxIdLength)
				return builder.ToString();

			string hash;
			using (var sha1 = SHA1.Create())
				hash = BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(text)), 0, 8).Replace("-", "").ToLowerInvariant();
			int keep = Math.Min(builder.Length, MaxIdLength - hash.Length - 1);
			return builder.ToString(0, keep) + "~" + hash;
		}

		/// <summary>
		/// True if the text is a legal sync id (what <see cref="CreateLegalIdFromText"/> gives).
		/// </summary>
		public static bool IsLegalId(string id)
		{
			if (string.IsNullOrEmpty(id) || id.Length > MaxIdLength)
				return false;
			foreach (char ch in id)
			{
				if (!IsLegalIdCharacter(ch))
					return false;
			}
			return true;
		}

		private static bool IsLegalIdCharacter(char ch)
		{
			return (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9') || ch == '-' || ch == '_' || ch == '.' || ch == '/' || ch == '~';
		}
	}
}
