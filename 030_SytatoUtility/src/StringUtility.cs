using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

using Sytato.Utility.Platform;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for strings.
	/// </summary>
	public static class StringUtility
	{
		/// <summary>
		/// Formats the string with the invariant culture.
		/// </summary>
		public static string FormatInvariant(this string format, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}

		/// <summary>
		/// Formats the string with the invariant culture (the same as <see cref="FormatInvariant"/>).
		/// </summary>
		public static string FormatWithInvariantCulture(this string format, params object[] args)
		{
			return FormatInvariant(format, args);
		}

		/// <summary>
		/// The number in the invariant culture.
		/// </summary>
		public static string ToStringInvariant(this int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Formats the string with the current culture.
		/// </summary>
		public static string Format(string format, params object[] args)
		{
			return string.Format(CultureInfo.CurrentCulture, format, args);
		}

		/// <summary>
		/// The indexes at which the character occurs in the string, in order.
		/// </summary>
		public static IEnumerable<int> GetIndexesOf(this string str, char ch)
		{
			if (str == null)
				throw new ArgumentNullException("str");
			return GetIndexesOfCore(str, ch);
		}

		static IEnumerable<int> GetIndexesOfCore(string str, char ch)
		{
			for (int nIndex = str.IndexOf(ch); nIndex != -1; nIndex = str.IndexOf(ch, nIndex + 1))
				yield return nIndex;
		}

		/// <summary>
		/// True if the string is null or empty.
		/// </summary>
		public static bool IsNullOrEmpty(this string str)
		{
			return string.IsNullOrEmpty(str);
		}

		/// <summary>
		/// True if the string is neither null nor empty.
		/// </summary>
		public static bool IsNotNullOrEmpty(this string str)
		{
			return !string.IsNullOrEmpty(str);
		}

		/// <summary>
		/// The string, or null if it is empty.
		/// </summary>
		public static string NullIfEmpty(this string str)
		{
			return string.IsNullOrEmpty(str) ? null : str;
		}

		/// <summary>
		/// True if the string is null, empty or only white space.
		/// </summary>
		public static bool IsNullOrWhiteSpace(this string str)
		{
			return string.IsNullOrWhiteSpace(str);
		}

		/// <summary>
		/// Concatenates the strings.
		/// </summary>
		public static string Join(this IEnumerable<string> strings)
		{
			return string.Concat(strings);
		}

		/// <summary>
		/// Joins the strings with the separator.
		/// </summary>
		public static string Join(this IEnumerable<string> strings, string separator)
		{
			return string.Join(separator, strings);
		}

		/// <summary>
		/// Joins the strings pairwise with a format whose {0} is the text so far and {1} the next string,
		/// e.g. "{0}, {1}".
		/// </summary>
		public static string JoinFormat(this IEnumerable<string> strings, string format)
		{
			string strResult = null;
			foreach (string str in strings)
				strResult = strResult == null ? str : FormatInvariant(format, strResult, str);
			return strResult ?? string.Empty;
		}

		/// <summary>
		/// True if the string ends with the character.
		/// </summary>
		public static bool EndsWith(this string str, char ch)
		{
			return str.Length != 0 && str[str.Length - 1] == ch;
		}

		/// <summary>
		/// True if the string starts with the value, compared ordinally.
		/// </summary>
		public static bool StartsWithOrdinal(this string str, string value)
		{
			return str.StartsWith(value, StringComparison.Ordinal);
		}

		/// <summary>
		/// Folds the case of the string, for case-insensitive comparisons and keys.
		/// </summary>
		public static string FoldCase(this string str)
		{
			// Upper then lower case maps variant forms (e.g. final sigma) to one form.
			return str.ToUpperInvariant().ToLowerInvariant();
		}

		/// <summary>
		/// Normalizes the string to composed form (NFC).
		/// </summary>
		public static string NormalizeString(this string str)
		{
			return s_platformServices.Value.NormalizeString(str);
		}

		/// <summary>
		/// Compares two strings by Unicode code point (not by UTF-16 code unit); null sorts first.
		/// </summary>
		public static int CompareByCodePoint(this string left, string right)
		{
			if (ReferenceEquals(left, right))
				return 0;
			if (left == null)
				return -1;
			if (right == null)
				return 1;

			int nLength = Math.Min(left.Length, right.Length);
			for (int nIndex = 0; nIndex < nLength; nIndex++)
			{
				char chLeft = left[nIndex];
				char chRight = right[nIndex];
				if (chLeft != chRight)
				{
					// Surrogates (D800-DFFF) encode code points above FFFF, so they sort after the
					// characters E000-FFFF.
					bool bLeftSurrogate = char.IsSurrogate(chLeft);
					bool bRightSurrogate = char.IsSurrogate(chRight);
					if (bLeftSurrogate != bRightSurrogate)
						return bLeftSurrogate ? 1 : -1;
					return chLeft < chRight ? -1 : 1;
				}
			}
			return left.Length.CompareTo(right.Length);
		}

		/// <summary>
		/// A hash code of the string that stays the same across processes and versions.
		/// </summary>
		public static int GetPersistentHashCode(this string str)
		{
			// FNV-1a over the UTF-16 code units.
			unchecked
			{
				uint nHash = 2166136261;
				foreach (char ch in str)
				{
					nHash = (nHash ^ (byte) ch) * 16777619;
					nHash = (nHash ^ (byte) (ch >> 8)) * 16777619;
				}
				return (int) nHash;
			}
		}

		/// <summary>
		/// Splits the string at each white-space character.
		/// </summary>
		public static string[] SplitOnWhitespace(this string str, StringSplitOptions options = StringSplitOptions.None)
		{
			return str.Split((char[]) null, options);
		}

		/// <summary>
		/// Compresses the string as gzipped UTF-8.
		/// </summary>
		public static byte[] Compress(this string str)
		{
			if (str == null)
				return null;

			using (var stream = new MemoryStream())
			{
				using (var gzip = new GZipStream(stream, CompressionMode.Compress, true))
				{
					byte[] abyBytes = s_encoding.GetBytes(str);
					gzip.Write(abyBytes, 0, abyBytes.Length);
				}
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Decompresses a string compressed by <see cref="Compress"/>.
		/// </summary>
		public static string Decompress(this byte[] compressed)
		{
			if (compressed == null)
				return null;

			using (var reader = CreateDecompressingTextReader(new MemoryStream(compressed, false), Ownership.Owns))
				return reader.ReadToEnd();
		}

		/// <summary>
		/// Creates a reader of the text in a stream of gzipped UTF-8.
		/// </summary>
		public static TextReader CreateDecompressingTextReader(Stream stream, Ownership ownership)
		{
			return new StreamReader(new GZipStream(stream, CompressionMode.Decompress, ownership == Ownership.None), s_encoding);
		}

		/// <summary>
		/// How similar two strings are, from 0 (nothing in common) to 100 (equal), from their edit distance.
		/// </summary>
		public static int CalculateSimilarity(this string left, string right)
		{
			left = left ?? string.Empty;
			right = right ?? string.Empty;
			int nMaxLength = Math.Max(left.Length, right.Length);
			if (nMaxLength == 0)
				return 100;

			// Levenshtein distance with two rows.
			int[] anPrevious = Enumerable.Range(0, right.Length + 1).ToArray();
			int[] anCurrent = new int[right.Length + 1];
			for (int i = 1; i <= left.Length; i++)
			{
				anCurrent[0] = i;
				for (int j = 1; j <= right.Length; j++)
				{
					int nCost = left[i - 1] == right[j - 1] ? 0 : 1;
					anCurrent[j] = Math.Min(Math.Min(anCurrent[j - 1] + 1, anPrevious[j] + 1), anPrevious[j - 1] + nCost);
				}
				int[] anSwap = anPrevious;
				anPrevious = anCurrent;
				anCurrent = anSwap;
			}
			return (int) Math.Round(100.0 * (nMaxLength - anPrevious[right.Length]) / nMaxLength);
		}

		/// <summary>
		/// The string, or <paramref name="strDefault"/> when it is null or empty.
		/// </summary>
		public static string DefaultIfEmpty(this string str, string strDefault)
		{
			return string.IsNullOrEmpty(str) ? strDefault : str;
		}

		static readonly Encoding s_encoding = new UTF8Encoding(false);
		static readonly Lazy<PlatformServices> s_platformServices = new Lazy<PlatformServices>(PlatformServicesFactory.Create);
	}
}
