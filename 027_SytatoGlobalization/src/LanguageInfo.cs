using System;
using System.Collections.Generic;
using Lucene.Net.Tartarus.Snowball;
using Lucene.Net.Tartarus.Snowball.Ext;
using Sytato.Utility;

namespace Sytato.Globalization
{
	/// <summary>
	/// What search needs to know of a language: its folder and its stemmer. The stemmers are the
	/// Snowball stemmers of the Lucene.Net.Analysis.Common package.
	/// </summary>
	public sealed class LanguageInfo
	{
		public LanguageInfo(LanguageName language)
		{
			m_language = language;
			s_dictStemmers.TryGetValue(language.Language ?? "", out m_stemmer);
		}

		public LanguageName Language
		{
			get { return m_language; }
		}

		/// <summary>
		/// The language (as <see cref="Language"/>).
		/// </summary>
		public LanguageName LanguageName
		{
			get { return m_language; }
		}

		public StringFolder StringFolder
		{
			get { return StringFolder.Default; }
		}

		public bool CanStem
		{
			get { return m_stemmer != null; }
		}

		/// <summary>
		/// Whether the stemmer can stem text of the script; Latin stemmers also take text in no
		/// script (Common).
		/// </summary>
		public bool CanStemScript(TextScript script)
		{
			return m_stemmer != null && (script == m_stemmer.Script || script == TextScript.Common && m_stemmer.Script == TextScript.Latin);
		}

		/// <summary>
		/// The stem of the word in lower case ("Running" gives "run"), or the word itself where the
		/// language has no stemmer.
		/// </summary>
		public string Stem(string word)
		{
			if (word == null)
				throw new ArgumentNullException("word");
			if (m_stemmer == null)
				return word;
			SnowballProgram program = m_stemmer.Create();
			program.SetCurrent(word.ToLowerInvariant());
			program.Stem();
			return program.Current;
		}

		private sealed class Stemmer
		{
			public Stemmer(Func<SnowballProgram> create, TextScript script)
			{
				Create = create;
				Script = script;
			}

			public Func<SnowballProgram> Create { get; }
			public TextScript Script { get; }
		}

		static readonly Dictionary<string, Stemmer> s_dictStemmers = new Dictionary<string, Stemmer>(StringComparer.OrdinalIgnoreCase)
		{
			{ "da", new Stemmer(() => new DanishStemmer(), TextScript.Latin) },
			{ "de", new Stemmer(() => new GermanStemmer(), TextScript.Latin) },
			{ "en", new Stemmer(() => new EnglishStemmer(), TextScript.Latin) },
			{ "es", new Stemmer(() => new SpanishStemmer(), TextScript.Latin) },
			{ "fi", new Stemmer(() => new FinnishStemmer(), TextScript.Latin) },
			{ "fr", new Stemmer(() => new FrenchStemmer(), TextScript.Latin) },
			{ "hu", new Stemmer(() => new HungarianStemmer(), TextScript.Latin) },
			{ "it", new Stemmer(() => new ItalianStemmer(), TextScript.Latin) },
			{ "nl", new Stemmer(() => new DutchStemmer(), TextScript.Latin) },
			{ "no", new Stemmer(() => new NorwegianStemmer(), TextScript.Latin) },
			{ "nb", new Stemmer(() => new NorwegianStemmer(), TextScript.Latin) },
			{ "pt", new Stemmer(() => new PortugueseStemmer(), TextScript.Latin) },
			{ "ro", new Stemmer(() => new RomanianStemmer(), TextScript.Latin) },
			{ "ru", new Stemmer(() => new RussianStemmer(), TextScript.Cyrillic) },
			{ "sv", new Stemmer(() => new SwedishStemmer(), TextScript.Latin) },
			{ "tr", new Stemmer(() => new TurkishStemmer(), TextScript.Latin) },
		};

		readonly LanguageName m_language;
		readonly Stemmer m_stemmer;
	}
}
