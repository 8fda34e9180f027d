using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Sytato.DigitalLibrary.RichText
{
	/// <summary>
	/// The flags which are possible for each Copy Bible Verses style.
	/// </summary>
	internal sealed class CopyBibleVersesFormatSettings
	{
		/// <summary>
		/// For the certain flag names, gets the logic which should be performed in response to the flag.
		/// </summary>
		private static readonly Dictionary<string, Action<CopyBibleVersesFormatSettings, string>> s_dictFlags = new Dictionary<string, Action<CopyBibleVersesFormatSettings, string>>()
		{
			{ "NoCharFormatting", (settings, value) => settings.NoCharFormatting = true },
			{ "NoParFormatting", (settings, value) => settings.NoParFormatting = true },
			{ "NoRedLetter", (settings, value) => settings.NoRedLetter = true },
			{ "NoFootnotes", (settings, value) => settings.NoFootnotes = true },
			{ "NoCitation", (settings, value) => settings.NoCitation = true },
			{ "NoHyperlink", (settings, value) => settings.NoHyperlink = true },
			{ "NoHeadings", (settings, value) => settings.NoHeadings = true },

			{ "TransliterateGreek", (settings, value) => settings.TransliterateGreek = true },
			{ "BetaCode", (settings, value) => settings.BetaCode = true },
			{ "GraecaII", (settings, value) => settings.GraecaII = true },
			{ "SGreek", (settings, value) => settings.SGreek = true },
			{ "NoGreekAccents", (settings, value) => settings.NoGreekAccents = true },
			{ "NoGreekMarks", (settings, value) => settings.NoGreekMarks = true },

			{ "TransliterateHebrew", (settings, value) => settings.TransliterateHebrew = true },
			{ "MichiganClaremont", (settings, value) => settings.MichiganClaremont = true },
			{ "HebraicaII", (settings, value) => settings.HebraicaII = true },
			{ "NoHebrewAccents", (settings, value) => settings.NoHebrewAccents = true },
			{ "NoHebrewMarks", (settings, value) => settings.NoHebrewMarks = true },
			
			{ "UseBibleParagraphs", (settings, value) => settings.UseBibleParagraphs = true },
			{ "CopyAllText", (settings, value) => settings.CopyAllText = true },

			{ "HeaderStyle", (settings, value) => settings.HeaderStyle = value },
			{ "ForEachVerseStyle", (settings, value) => settings.ForEachVerseStyle = value },
			{ "FooterStyle", (settings, value) => settings.FooterStyle = value },
			{ "FootnoteStyle", (settings, value) => settings.FootnoteStyle = value },
			{ "CitationStyle", (settings, value) => settings.CitationStyle = value }
		};

		// Backing fields for the settings whose set accessors perform specialized logic.
		private bool m_bTransliterateHebrew;
		/// <summary>
		/// Only one Hebrew rendering flag can be true at a time; the setters below clear the others
		/// before storing a true value.
		/// </summary>
		private bool m_bMichiganClaremont;
		private bool m_bHebraicaII;
		private bool m_bTransliterateGreek;
		/// <summary>
		/// Only one Greek rendering flag can be true at a time; a later flag in the filter string
		/// replaces an earlier one.
		/// </summary>
		private bool m_bBetaCode;
		private bool m_bGraecaII;
		private bool m_bSGreek;

		/// <summary>
		/// Parses the specified snippet document filter string and creates an instance of this object based upon it.
		/// </summary>
		/// <param name="strSettings">The snippet document filter string to parse.</param>
		/// <returns>An instance of this object based upon the snippet document filter string.</returns>
		public static CopyBibleVersesFormatSettings Parse(string strSettings)
		{
			// All flags start false and all style names start null, so an empty or flagless string
			// yields default settings.
			CopyBibleVersesFormatSettings fmtsettings = new CopyBibleVersesFormatSettings();

			// Each setting is "%Name" optionally followed by "= value", where the value holds only
			// word characters and whitespace. For example "%HeaderStyle = Heading 1 %NoFootnotes"
			// sets HeaderStyle to "Heading 1" and NoFootnotes to true. Because the value may
			// contain spaces, it can run on until the next '%'.
			foreach (Match match in Regex.Matches(strSettings, @"%(?<SettingName>\w+)(?:\s*=\s*(?<SettingValue>[\w\s]+))?"))
			{
				string strName = match.Groups["SettingName"].Value.Trim();
				// An absent value group gives an empty string, and so does a value of only
				// whitespace; both are turned into null below.
				string strValue = match.Groups["SettingValue"].Value.Trim();
				if (String.IsNullOrEmpty(strValue))
					strValue = null;

				Action<CopyBibleVersesFormatSettings, string> adAction;
				// Unknown names are ignored, and a repeated name simply runs its action again.
				// Boolean flags ignore the value, so "%NoCitation=false" still sets NoCitation to
				// true.
				if (s_dictFlags.TryGetValue(strName, out adAction))
					adAction(fmtsettings, strValue);
			}
			return fmtsettings;
		}

		/// <summary>
		/// Gets a value indicating whether to prevent character formatting (such as boldface, italics, etc.).  False, by default.
		/// </summary>
		public bool NoCharFormatting
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether to prevent paragraph formatting (such as indentation).
		/// </summary>
		public bool NoParFormatting
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether to prevent red letters.  
		/// </summary>
		public bool NoRedLetter
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether to prevent footnotes from being copied.  
		/// </summary>
		public bool NoFootnotes
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether to prevent the citation from being copied.  
		/// </summary>
		public bool NoCitation
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether to prevent the hyperlink styling for the citation.  
		/// </summary>
		public bool NoHyperlink
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether to prevent section heading from being copied.  
		/// </summary>
		public bool NoHeadings
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether to transliterate Hebrew.  Setting this property to true sets the other Hebrew rendering
		/// settings to false (such as <see cref="MichiganClaremont"/>, etc.);
		/// </summary>
		public bool TransliterateHebrew
		{
			get { return m_bTransliterateHebrew; }
			private set { SetDependentHebrewSetting(value, ref m_bTransliterateHebrew); }
		}

		/// <summary>
		/// Gets a value indicating whether to use the Michigan Claremont mapping.  Setting this property to true sets the other 
		/// Hebrew rendering settings to false (such as <see cref="TransliterateHebrew"/>, etc.); 
		/// </summary>
		public bool MichiganClaremont
		{
			get { return m_bMichiganClaremont; }
			private set { SetDependentHebrewSetting(value, ref m_bMichiganClaremont); }
		}

		/// <summary>
		/// Gets a value indicating whether to use the Hebraica II mapping.  Setting this property to true sets the other Hebrew
		/// rendering settings to false (such as <see cref="TransliterateHebrew"/>, etc.);
		/// </summary>
		public bool HebraicaII
		{
			get { return m_bHebraicaII; }
			private set { SetDependentHebrewSetting(value, ref m_bHebraicaII); }
		}

		/// <summary>
		/// Gets a value indicating whether to remove Hebrew accents (such as revia, tifcha, etc.).  
		/// </summary>
		public bool NoHebrewAccents
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether to remove Hebrew marks (besides accents).  
		/// </summary>
		public bool NoHebrewMarks
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether to transliterate Greek.  Setting this property to true sets the other Greek rendering
		/// settings to false (such as <see cref="BetaCode"/>, etc.);
		/// </summary>
		public bool TransliterateGreek
		{
			get { return m_bTransliterateGreek; }
			private set { SetDependentGreekSetting(value, ref m_bTransliterateGreek); }
		}

		/// <summary>
		/// Gets a value indicating whether to use Beta Code.  Setting this property to true sets the other Greek rendering
		/// settings to false (such as <see cref="TransliterateGreek"/>, etc.);
		/// </summary>
		public bool BetaCode
		{
			get { return m_bBetaCode; }
			private set { SetDependentGreekSetting(value, ref m_bBetaCode); }
		}

		/// <summary>
		/// Gets a value indicating whether to use Graeca II.  Setting this property to true sets the other Greek rendering
		/// settings to false (such as <see cref="TransliterateGreek"/>, etc.);
		/// </summary>
		public bool GraecaII
		{
			get { return m_bGraecaII; }
			private set { SetDependentGreekSetting(value, ref m_bGraecaII); }
		}

		/// <summary>
		/// Gets a value indicating whether to use SGreek.  Setting this property to true sets the other Greek rendering
		/// settings to false (such as <see cref="TransliterateGreek"/>, etc.);
		/// </summary>
		public bool SGreek
		{
			get { return m_bSGreek; }
			private set { SetDependentGreekSetting(value, ref m_bSGreek); }
		}

		/// <summary>
		/// Gets a value indicating whether to remove Greek accents (such as any accents which tend to fall on the antepenult).  
		/// </summary>
		public bool NoGreekAccents
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether to remove Greek marks (besides accents).  
		/// </summary>
		public bool NoGreekMarks
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether to use bible paragraph breaks or hard return breaks.  
		/// </summary>
		public bool UseBibleParagraphs
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether or not to copy all text.  Setting this to true is the equivalent of only using the 
		/// %HeaderStyle and %ForEachVerseStyle flags.
		/// </summary>
		public bool CopyAllText
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the style name to apply to the first column, or null if it should not be applied.
		/// </summary>
		public string HeaderStyle
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the style name to apply to the first column for each verse, or null if is should not be applied.
		/// </summary>
		public string ForEachVerseStyle
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the style name to apply to the last column, or null if it should not be applied.
		/// </summary>
		public string FooterStyle
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the style to apply to footnote content, or null if it should not be applied.
		/// </summary>
		public string FootnoteStyle
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the style to apply to the citation, or null if it should not be applied.
		/// </summary>
		public string CitationStyle
		{
			get;
			private set;
		}

		/// <summary>
		/// Sets the passed in <paramref name="bSetValue"/> onto the passed in <paramref name="bFieldToSet"/> and 
		/// overrides all other Greek rendering settings based upon this setting.
		/// </summary>
		/// <param name="bSetValue">The boolean value to set.</param>
		/// <param name="bFieldToSet">The field on which to set the value.</param>
		private void SetDependentGreekSetting(bool bSetValue, ref bool bFieldToSet)
		{
			// Clearing happens before the assignment so the target field ends up true even though
			// it is one of the fields being cleared. A false value leaves the sibling flags
			// untouched.
			if (bSetValue)
			{
				m_bTransliterateGreek = false;
				m_bBetaCode = false;
				m_bGraecaII = false;
				m_bSGreek = false;
			}
			bFieldToSet = bSetValue;
		}

		/// <summary>
		/// Sets the passed in <paramref name="bSetValue"/> onto the passed in <paramref name="bFieldToSet"/> and 
		/// overrides all other Hebrew rendering settings based upon this setting.
		/// </summary>
		/// <param name="bSetValue">The boolean value to set.</param>
		/// <param name="bFieldToSet">The field on which to set the value.</param>
		private void SetDependentHebrewSetting(bool bSetValue, ref bool bFieldToSet)
		{
			// Same ordering as the Greek version: clear every Hebrew flag first, then set the
			// requested one.
			if (bSetValue)
			{
				m_bTransliterateHebrew = false;
				m_bMichiganClaremont = false;
				m_bHebraicaII = false;
			}
			bFieldToSet = bSetValue;
		}
	}
}
