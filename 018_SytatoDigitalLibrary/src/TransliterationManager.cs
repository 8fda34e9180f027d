/*
 * Picks a transliterator for a language's script and converts text to rich text. For Hebrew, Greek
 * and Syriac the user's stored preference selects the format. Preferences are read again on every
 * GetTransliterator call, so a changed preference takes effect on the next call. Transliterators
 * that produce a string wrap it in a single run tagged with the transliteration language.
 * GetTransliterators lists every option for a script, and their Name values are the strings the
 * preferences are compared against.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public sealed class TransliterationManager : DisposableService
	{
		/// <summary>
		/// Private-use language tag attached to every run produced by the string-based
		/// transliterators.
		/// </summary>
		private static readonly LanguageName s_transliterationLanguage = new LanguageName("x-tl");
		public static LanguageName TransliterationLanguage { get { return s_transliterationLanguage; } }

		public TransliterationManager(PreferencesSource preferencesSource)
		{
			m_preferencesSource = preferencesSource;
		}

		public ReadOnlyCollection<RichTextElement> Transliterate(string strText, LanguageName languageName)
		{
			var textScript = languageName.GetLanguageScript();
			// Egyptian hieroglyphs give an empty result instead of reaching the unsupported-script
			// error below.
			if (textScript == TextScript.EgyptianHieroglyph)
				return ListUtility.CreateReadOnlyCollection<RichTextElement>();

			var transliterator = GetTransliterator(textScript);
			// A null transliterator means the script has no case in GetTransliterator.
			if (transliterator == null)
				throw new ArgumentOutOfRangeException(nameof(languageName), @"This language is not supported for transliteration.");

			return transliterator.TransliterateToRichText(strText);
		}

		public ITransliterator GetTransliterator(TextScript script)
		{
			// Built on every call, so no preference value is cached in this object.
			var preferences = new TransliterationPreferences(m_preferencesSource);
			switch (script)
			{
				case TextScript.Hebrew:
					{
						// If the stored string is missing or does not parse as a format, the
						// enum's default value is used.
						var hebrewFormat = EnumUtility.TryParse<HebrewTransliterationFormat>(preferences.GetSelectedTransliterationFormatPreference(TransliterationPreferenceKind.Hebrew).GetValue()) ?? default(HebrewTransliterationFormat);
						return new HebrewTransliteratorProxy(hebrewFormat);
					}

				case TextScript.Greek:
					// The stored value is matched against the Name strings of the three Greek
					// transliterators; any unknown or unset value falls through to SBL.
					switch (preferences.GetSelectedTransliterationFormatPreference(TransliterationPreferenceKind.Greek).GetValue())
					{
						case "SBLGreek": return new GreekTransliteratorProxy();
						case "BetaCode": return new BetaCodeTransliterator();
						case "Spanish": return new SpanishGreekTransliterator();
					}
					return new GreekTransliteratorProxy();

				case TextScript.Syriac:
					{
						// Only the exact value "ASCII" selects the ASCII id; anything else,
						// including an unset value, selects Hugoye.
						var syriacFormat = preferences.GetSelectedTransliterationFormatPreference(TransliterationPreferenceKind.Syriac).GetValue() == "ASCII" ? "Syriac-LatinASCII" : "Syriac-LatinHugoye";
						return new IcuTransliterator(syriacFormat);
					}

				case TextScript.Coptic:
					return new IcuTransliterator("Coptic-LatinSBL");

				case TextScript.Ugaritic:
					return new IcuTransliterator("Ugaritic-LatinLorvinix");

				default:
					return null;
			}
		}

		/// <summary>
		/// Yields lazily, with new instances on each enumeration; scripts without a case yield an
		/// empty sequence.
		/// </summary>
		public IEnumerable<ITransliterator> GetTransliterators(TextScript script)
		{
			switch (script)
			{
				case TextScript.Coptic:
					yield return new IcuTransliterator("Coptic-LatinSBL");
					break;

				case TextScript.Greek:
					yield return new GreekTransliteratorProxy();
					yield return new BetaCodeTransliterator();
					yield return new SpanishGreekTransliterator();
					break;

				case TextScript.Hebrew:
					// Yields one transliterator for each value of the Hebrew format enum.
					foreach (var format in EnumUtility.GetValues<HebrewTransliterationFormat>())
						yield return new HebrewTransliteratorProxy(format);
					break;

				case TextScript.Syriac:
					foreach (var format in EnumUtility.GetValues<SyriacTransliterationFormat>())
						yield return new IcuTransliterator("Syriac-Latin" + format);
					break;

				case TextScript.Ugaritic:
					yield return new IcuTransliterator("Ugaritic-LatinLorvinix");
					break;
			}
		}

		/// <summary>
		/// Base class for transliterators that produce a plain string; it turns that string into
		/// rich text.
		/// </summary>
		private abstract class TextTransliteratorBase : ITransliterator
		{
			public string Name { get { return m_name; } }

			protected TextTransliteratorBase(string name)
			{
				m_name = name;
			}

			protected abstract string Transliterate(string input);

			public ReadOnlyCollection<RichTextElement> TransliterateToRichText(string input)
			{
				string result = Transliterate(input);
				// A null string gives an empty collection; otherwise the result is one run tagged
				// with TransliterationLanguage.
				if (result == null)
					return ListUtility.CreateReadOnlyCollection<RichTextElement>();

				return ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun { Text = result, Language = TransliterationLanguage });
			}

			private readonly string m_name;
		}

		private sealed class BetaCodeTransliterator : TextTransliteratorBase
		{
			public BetaCodeTransliterator()
				: base("BetaCode")
			{
			}

			protected override string Transliterate(string input)
			{
				return BetaCodeUtility.EncodeGreek(input);
			}
		}

		private sealed class GreekTransliteratorProxy : TextTransliteratorBase
		{
			public GreekTransliteratorProxy()
				: base("SBLGreek")
			{
			}

			protected override string Transliterate(string input)
			{
				return GreekTransliterator.TransliterateSbl(input);
			}
		}

		private sealed class SpanishGreekTransliterator : TextTransliteratorBase
		{
			public SpanishGreekTransliterator()
				: base("Spanish")
			{
			}

			protected override string Transliterate(string input)
			{
				return GreekTransliterator.TransliterateForSpanish(input);
			}
		}

		private sealed class IcuTransliterator : TextTransliteratorBase
		{
			public IcuTransliterator(string transliterator)
				: base(transliterator)
			{
			}

			protected override string Transliterate(string input)
			{
				// Name doubles as the ICU transform id passed to the transliteration call.
				return Globalization.Transliterator.Transliterate(input, Name);
			}
		}

		/// <summary>
		/// Delegates directly to the Hebrew rich-text transliteration, without the base class; its
		/// Name is the format's enum name.
		/// </summary>
		private sealed class HebrewTransliteratorProxy : ITransliterator
		{
			public string Name { get { return m_format.ToString(); } }

			public HebrewTransliteratorProxy(HebrewTransliterationFormat format)
			{
				m_format = format;
			}

			public ReadOnlyCollection<RichTextElement> TransliterateToRichText(string input)
			{
				return HebrewTransliterator.TransliterateToRichText(input, m_format);
			}

			private readonly HebrewTransliterationFormat m_format;
		}

		private readonly PreferencesSource m_preferencesSource;
	}
}
