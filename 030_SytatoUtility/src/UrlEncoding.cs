using System;
using System.Collections.Generic;
using System.Text;

namespace Sytato.Utility
{
	/// <summary>
	/// Percent-encoding of text (each encoded character becomes its UTF-8 bytes as prefix + two hex digits), with
	/// <see cref="UrlEncodingSettings"/> choosing the details.
	/// </summary>
	public static class UrlEncoding
	{
		public static string Encode(string text)
		{
			return Encode(text, s_defaultSettings);
		}

		public static string Encode(string text, UrlEncodingSettings settings)
		{
			if (text == null)
				return null;

			string strHex = settings.UppercaseHexDigits ? "0123456789ABCDEF" : "0123456789abcdef";
			StringBuilder sb = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				if (ch == ' ' && settings.EncodedSpaceChar.HasValue)
				{
					sb.Append(settings.EncodedSpaceChar.Value);
				}
				else if (ch == settings.EncodedBytePrefixChar || (settings.EncodedSpaceChar.HasValue && ch == settings.EncodedSpaceChar.Value) || settings.ShouldEncodeChar(ch))
				{
					// a surrogate pair is encoded as one character
					int nLength = char.IsHighSurrogate(ch) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]) ? 2 : 1;
					foreach (byte by in Encoding.UTF8.GetBytes(text.Substring(i, nLength)))
						sb.Append(settings.EncodedBytePrefixChar).Append(strHex[by >> 4]).Append(strHex[by & 0xF]);
					i += nLength - 1;
				}
				else
				{
					sb.Append(ch);
				}
			}
			return sb.ToString();
		}

		public static string Decode(string text)
		{
			return Decode(text, s_defaultSettings);
		}

		/// <summary>
		/// Decodes the prefix + two hex digit sequences (as UTF-8) and the encoded space character; a prefix not followed
		/// by two hex digits is kept as it is.
		/// </summary>
		public static string Decode(string text, UrlEncodingSettings settings)
		{
			if (text == null)
				return null;

			StringBuilder sb = new StringBuilder(text.Length);
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				int nHigh, nLow;
				if (ch == settings.EncodedBytePrefixChar && i + 2 < text.Length && (nHigh = HexValue(text[i + 1])) != -1 && (nLow = HexValue(text[i + 2])) != -1)
				{
					bytes.Add((byte) (nHigh * 16 + nLow));
					i += 2;
					continue;
				}

				FlushBytes(bytes, sb);
				sb.Append(settings.EncodedSpaceChar.HasValue && ch == settings.EncodedSpaceChar.Value ? ' ' : ch);
			}
			FlushBytes(bytes, sb);
			return sb.ToString();
		}

		private static void FlushBytes(List<byte> bytes, StringBuilder sb)
		{
			if (bytes.Count != 0)
			{
				sb.Append(Encoding.UTF8.GetString(bytes.ToArray()));
				bytes.Clear();
			}
		}

		private static int HexValue(char ch)
		{
			if (ch >= '0' && ch <= '9')
				return ch - '0';
			if (ch >= 'a' && ch <= 'f')
				return ch - 'a' + 10;
			if (ch >= 'A' && ch <= 'F')
				return ch - 'A' + 10;
			return -1;
		}

		static readonly UrlEncodingSettings s_defaultSettings = new UrlEncodingSettings();
	}
}
