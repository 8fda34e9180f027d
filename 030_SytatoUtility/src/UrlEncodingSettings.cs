using System;

namespace Sytato.Utility
{
	/// <summary>
	/// How <see cref="UrlEncoding"/> encodes: which characters, with which prefix, and how spaces look. The defaults
	/// give RFC 3986 percent-encoding: every character but A-Z, a-z, 0-9, '-', '_', '.' and '~' becomes "%xx"
	/// (lowercase hex) per UTF-8 byte.
	/// </summary>
	public sealed class UrlEncodingSettings
	{
		public UrlEncodingSettings()
		{
			EncodedBytePrefixChar = '%';
			ShouldEncodeChar = ch => !IsUnreserved(ch);
		}

		/// <summary>
		/// Settings that match System.Web.HttpUtility.UrlEncode: spaces become '+', and '!', '*', '(' and ')' stay.
		/// </summary>
		public static UrlEncodingSettings HttpUtilitySettings
		{
			get
			{
				return new UrlEncodingSettings
				{
					EncodedSpaceChar = '+',
					ShouldEncodeChar = ch => !(IsUnreserved(ch) && ch != '~') && ch != '!' && ch != '*' && ch != '(' && ch != ')',
				};
			}
		}

		/// <summary>
		/// Gets or sets the character that precedes the two hex digits of an encoded byte.
		/// </summary>
		public char EncodedBytePrefixChar { get; set; }

		/// <summary>
		/// Gets or sets the character a space is written as, or null to encode it as a byte.
		/// </summary>
		public char? EncodedSpaceChar { get; set; }

		/// <summary>
		/// Gets or sets whether the hex digits are uppercase.
		/// </summary>
		public bool UppercaseHexDigits { get; set; }

		/// <summary>
		/// Gets or sets the test for characters to encode. The prefix character is always encoded.
		/// </summary>
		public Func<char, bool> ShouldEncodeChar { get; set; }

		private static bool IsUnreserved(char ch)
		{
			return (ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') || ch == '-' || ch == '_' || ch == '.' || ch == '~';
		}
	}
}
