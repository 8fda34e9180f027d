using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Linq;
using Sytato.Utility;

namespace Sytato.Globalization
{
	/// <summary>
	/// A language as the program uses it: its name, the .NET culture that formats values for it,
	/// the culture that resources are looked up in, and its string comparers. Cultures are cached,
	/// so two Create calls for one language return the same object.
	/// </summary>
	public sealed class Culture : IEquatable<Culture>
	{
		/// <summary>
		/// The culture of the user interface (the thread's CurrentUICulture).
		/// </summary>
		public static Culture Current
		{
			get { return Create(CultureInfo.CurrentUICulture); }
		}

		public static Culture EnglishUS
		{
			get { return s_englishUS ?? (s_englishUS = Create(new LanguageName("en-US"))); }
		}

		/// <summary>
		/// The culture of no language (Neutral); it formats with the invariant culture.
		/// </summary>
		public static Culture Invariant
		{
			get { return s_invariant; }
		}

		public static Culture Create(LanguageName languageName)
		{
			if (languageName == LanguageName.Neutral)
				return s_invariant;
			string strName = languageName.FullName;
			lock (s_dictCultures)
			{
				Culture culture;
				if (!s_dictCultures.TryGetValue(strName, out culture))
				{
					culture = new Culture(languageName, GetCultureInfo(languageName));
					s_dictCultures.Add(strName, culture);
				}
				return culture;
			}
		}

		public static Culture Create(CultureInfo cultureInfo)
		{
			if (cultureInfo == null)
				throw new ArgumentNullException("cultureInfo");
			return cultureInfo.Name.Length == 0 ? s_invariant : Create(new LanguageName(cultureInfo.Name));
		}

		public LanguageName LanguageName
		{
			get { return m_languageName; }
		}

		/// <summary>
		/// The culture's language, where a language name is asked for.
		/// </summary>
		public static implicit operator LanguageName(Culture culture)
		{
			return culture.LanguageName;
		}

		/// <summary>
		/// Formats numbers and dates; a language .NET doesn't know falls back to its base language,
		/// then to the invariant culture.
		/// </summary>
		public CultureInfo FormatCultureInfo
		{
			get { return m_cultureInfo; }
		}

		public CultureInfo ResourceCultureInfo
		{
			get { return m_cultureInfo; }
		}

		public StringComparer StringComparer
		{
			get { return m_stringComparer; }
		}

		public StringComparer StringComparerIgnoreCase
		{
			get { return m_stringComparerIgnoreCase; }
		}

		/// <summary>
		/// Makes this the culture of the current thread: its user interface (resource) culture and its format culture.
		/// </summary>
		public void ApplyToCurrentThread()
		{
			Thread.CurrentThread.CurrentUICulture = ResourceCultureInfo;
			Thread.CurrentThread.CurrentCulture = FormatCultureInfo;
		}

		public string Format(string format, params object[] args)
		{
			return string.Format(m_cultureInfo, format, args);
		}

		/// <summary>
		/// Picks the language that suits this culture best: the same name, then the same language
		/// with another or no region, then neutral, then English, then the first one offered.
		/// Returns the default value only for an empty sequence.
		/// </summary>
		public T FindBestMatch<T>(IEnumerable<T> seq, Func<T, LanguageName> getLanguageName)
		{
			if (seq == null)
				throw new ArgumentNullException("seq");
			if (getLanguageName == null)
				throw new ArgumentNullException("getLanguageName");
			T best = default(T);
			int nBestScore = -1;
			foreach (T item in seq)
			{
				int nScore = GetMatchScore(getLanguageName(item));
				if (nScore > nBestScore)
				{
					best = item;
					nBestScore = nScore;
				}
			}
			return best;
		}

		public LanguageName FindBestMatch(IEnumerable<LanguageName> seqLanguages)
		{
			return FindBestMatch(seqLanguages, x => x);
		}

		public Culture FindBestMatch(IEnumerable<Culture> seqCultures)
		{
			return FindBestMatch(seqCultures, x => x.LanguageName);
		}

		/// <summary>
		/// The name of a language for display to speakers of this culture: its own name in its own
		/// language, else the English name that .NET has for it, else its tag.
		/// </summary>
		public string GetLanguageTitle(LanguageName languageName)
		{
			CultureInfo cultureInfo = GetCultureInfo(languageName);
			if (cultureInfo.Name.Length == 0)
				return languageName.FullName;
			return cultureInfo.Name == m_cultureInfo.Name ? cultureInfo.NativeName : cultureInfo.EnglishName;
		}

		public bool Equals(Culture other)
		{
			return other != null && m_languageName == other.m_languageName;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Culture);
		}

		public override int GetHashCode()
		{
			return m_languageName.GetHashCode();
		}

		public override string ToString()
		{
			return m_languageName.FullName;
		}

		private Culture(LanguageName languageName, CultureInfo cultureInfo)
		{
			m_languageName = languageName;
			m_cultureInfo = cultureInfo;
			m_stringComparer = StringComparer.Create(cultureInfo, false);
			m_stringComparerIgnoreCase = StringComparer.Create(cultureInfo, true);
		}

		private int GetMatchScore(LanguageName languageName)
		{
			if (languageName == m_languageName)
				return 6;
			if (string.Equals(languageName.Language, m_languageName.Language, StringComparison.OrdinalIgnoreCase))
				return string.IsNullOrEmpty(languageName.Region) ? 5 : 4;
			if (languageName == LanguageName.Neutral)
				return 3;
			if (string.Equals(languageName.Language, "en", StringComparison.OrdinalIgnoreCase))
				return string.IsNullOrEmpty(languageName.Region) || languageName.Region == "US" ? 2 : 1;
			return 0;
		}

		private static CultureInfo GetCultureInfo(LanguageName languageName)
		{
			foreach (string strName in new[] { languageName.FullName, languageName.Language })
			{
				if (string.IsNullOrEmpty(strName))
					continue;
				try
				{
					return CultureInfo.GetCultureInfo(strName);
				}
				catch (CultureNotFoundException)
				{
				}
			}
			return CultureInfo.InvariantCulture;
		}

		static readonly Dictionary<string, Culture> s_dictCultures = new Dictionary<string, Culture>(StringComparer.OrdinalIgnoreCase);
		static readonly Culture s_invariant = new Culture(LanguageName.Neutral, CultureInfo.InvariantCulture);
		static Culture s_englishUS;

		readonly LanguageName m_languageName;
		readonly CultureInfo m_cultureInfo;
		readonly StringComparer m_stringComparer;
		readonly StringComparer m_stringComparerIgnoreCase;
	}
}
