using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Sytato.Utility
{
	/// <summary>
	/// The name of a language: a BCP 47 tag such as "en", "en-US", "zh-Hant-TW" or "x-private".
	/// </summary>
	/// <remarks>The default value is <see cref="Neutral"/>, the language-neutral (invariant) name.</remarks>
	[TypeConverter(typeof(LanguageNameConverter))]
	public struct LanguageName : IEquatable<LanguageName>, IComparable<LanguageName>, IComparable
	{
		/// <summary>
		/// The language-neutral name (the empty tag).
		/// </summary>
		public static readonly LanguageName Neutral = default(LanguageName);

		/// <summary>
		/// Creates a language name from a BCP 47 tag.
		/// </summary>
		/// <exception cref="ArgumentNullException">The tag is null.</exception>
		/// <exception cref="ArgumentException">The tag is not a valid language tag.</exception>
		public LanguageName(string tag)
		{
			if (tag == null)
				throw new ArgumentNullException("tag");
			if (!TryParse(tag, out this))
				throw new ArgumentException(StringUtility.FormatInvariant("'{0}' is not a valid language name.", tag), "tag");
		}

		/// <summary>
		/// Creates a language name, or returns null if the tag is null or not valid.
		/// </summary>
		public static LanguageName? TryCreate(string tag)
		{
			LanguageName language;
			return TryCreate(tag, out language) ? language : default(LanguageName?);
		}

		/// <summary>
		/// Creates a language name, returning false if the tag is null or not valid.
		/// </summary>
		public static bool TryCreate(string tag, out LanguageName language)
		{
			if (tag == null)
			{
				language = Neutral;
				return false;
			}
			return TryParse(tag, out language);
		}

		/// <summary>
		/// The language subtag, e.g. "en" for "en-US"; a private-use or grandfathered tag is its own language.
		/// </summary>
		public string Language
		{
			get { return m_strLanguage ?? string.Empty; }
		}

		/// <summary>
		/// The region subtag, e.g. "US" for "en-US", or the empty string.
		/// </summary>
		public string Region
		{
			get { return m_strRegion ?? string.Empty; }
		}

		/// <summary>
		/// The whole tag, in normalized case (e.g. "zh-Hant-TW").
		/// </summary>
		public string FullName
		{
			get { return m_strFullName ?? string.Empty; }
		}

		/// <summary>
		/// Creates a specific culture for the language (the invariant culture if there is none).
		/// </summary>
		public CultureInfo CreateSpecificCulture()
		{
			if (m_strFullName == null)
				return CultureInfo.InvariantCulture;
			try
			{
				return CultureInfo.CreateSpecificCulture(m_strFullName);
			}
			catch (CultureNotFoundException)
			{
				return CultureInfo.InvariantCulture;
			}
			catch (ArgumentException)
			{
				return CultureInfo.InvariantCulture;
			}
		}

		public override string ToString()
		{
			return FullName;
		}

		public bool Equals(LanguageName other)
		{
			return string.Equals(m_strFullName, other.m_strFullName, StringComparison.Ordinal);
		}

		public override bool Equals(object obj)
		{
			return obj is LanguageName && Equals((LanguageName) obj);
		}

		public override int GetHashCode()
		{
			return m_strFullName == null ? 0 : StringComparer.Ordinal.GetHashCode(m_strFullName);
		}

		public int CompareTo(LanguageName other)
		{
			return string.CompareOrdinal(FullName, other.FullName);
		}

		int IComparable.CompareTo(object obj)
		{
			if (obj == null)
				return 1;
			if (!(obj is LanguageName))
				throw new ArgumentException("Object must be a LanguageName.", "obj");
			return CompareTo((LanguageName) obj);
		}

		public static bool operator ==(LanguageName left, LanguageName right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(LanguageName left, LanguageName right)
		{
			return !left.Equals(right);
		}

		private static bool TryParse(string tag, out LanguageName language)
		{
			language = Neutral;
			if (tag.Length == 0)
				return true;

			Match match = s_regexTag.Match(tag);
			if (!match.Success)
				return false;

			if (match.Groups["private"].Success)
			{
				// Private-use ("x-...") and grandfathered ("i-...") tags have no parts of their own.
				string strTag = tag.ToLowerInvariant();
				language = new LanguageName(strTag, null, strTag);
				return true;
			}

			string strLanguage = match.Groups["language"].Value.ToLowerInvariant();
			string strScript = match.Groups["script"].Value;
			string strRegion = match.Groups["region"].Value.ToUpperInvariant();
			string strRest = match.Groups["rest"].Value.ToLowerInvariant();

			string strFullName = strLanguage;
			if (strScript.Length != 0)
				strFullName += "-" + char.ToUpperInvariant(strScript[0]) + strScript.Substring(1).ToLowerInvariant();
			if (strRegion.Length != 0)
				strFullName += "-" + strRegion;
			strFullName += strRest;

			language = new LanguageName(strLanguage, strRegion.Length == 0 ? null : strRegion, strFullName);
			return true;
		}

		private LanguageName(string strLanguage, string strRegion, string strFullName)
		{
			m_strLanguage = strLanguage;
			m_strRegion = strRegion;
			m_strFullName = strFullName;
		}

		static readonly Regex s_regexTag = new Regex(@"^(?:(?<private>[xi](?:-[a-z0-9]{1,8})+)|(?<language>[a-z]{2,8})(?:-(?<script>[a-z]{4}))?(?:-(?<region>[a-z]{2}|[0-9]{3}))?(?<rest>(?:-[a-z0-9]{1,8})*))$",
			RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

		readonly string m_strLanguage;
		readonly string m_strRegion;
		readonly string m_strFullName;
	}

	/// <summary>
	/// Converts a language name to its tag and back (so JSON, such as a cached atlas map's, holds the tag).
	/// </summary>
	internal sealed class LanguageNameConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			var tag = value as string;
			if (tag == null)
				return base.ConvertFrom(context, culture, value);
			return tag.Length == 0 ? LanguageName.Neutral : new LanguageName(tag);
		}
	}
}
