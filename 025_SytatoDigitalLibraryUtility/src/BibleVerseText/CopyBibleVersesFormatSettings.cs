/*
 * Turns a settings string of %Name or %Name = value tokens into a set of copy options. Parse scans
 * the tokens, looks each name up in a static table of setter actions, and applies them in order to
 * a fresh instance. Boolean flags ignore any value, while the style entries store it. The Hebrew
 * options and the Greek options each form a group where setting one to true clears the others
 * through a shared helper, so when a string names several options from one group the last one
 * wins.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
	internal sealed class CopyBibleVersesFormatSettings
	{
		// NOTE: For Unicode Hebrew reasons, TransliterateHebrew, MichiganClaremont, and HebraicaII are mutually exclusive
		// NOTE: Similarly for Unicode polytonic Greek - TransliterateGreek, BetaCode, GraecaII, and SGreek are mutually exclusive

		private static readonly Dictionary<String, Action<CopyBibleVersesFormatSettings, String>> s_dictFlags = new Dictionary<String, Action<CopyBibleVersesFormatSettings, String>>
		{
			{ "NoCharFormatting", (settings, value) => settings.NoCharFormatting = true },
			{ "NoParFormatting", (settings, value) => settings.NoParFormatting = true },
			{ "NoRedLetter", (settings, value) => settings.NoRedLetter = true },
			{ "NoFootnotes", (settings, value) => settings.NoFootnotes = true },
			{ "NoCitation", (settings, value) => settings.NoCitation = true },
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
			{ "CitationStyle", (settings, value) => settings.CitationStyle = value },
		};

		/// <summary>
		/// Names that are not in the table are skipped without error. A null string makes
		/// Regex.Matches throw ArgumentNullException.
		/// </summary>
		public static CopyBibleVersesFormatSettings Parse(String strSettings)
		{
			var settings = new CopyBibleVersesFormatSettings();

			// The value group accepts word characters and whitespace, so it runs on until the next
			// % or other punctuation: "%HeaderStyle = Bold Text %NoCitation" captures "Bold Text
			// ", which is trimmed below to "Bold Text".
			foreach (Match match in Regex.Matches(strSettings, @"%(?<SettingName>\w+)(?:\s*=\s*(?<SettingValue>[\w\s]+))?"))
			{
				var strSettingName = match.Groups["SettingName"].Value.Trim();
				var strSettingValue = match.Groups["SettingValue"].Value.Trim();

				// A missing or blank value becomes null, so a bare "%FooterStyle" sets FooterStyle
				// to null. When a style name repeats, the last value is kept.
				if (String.IsNullOrEmpty(strSettingValue))
					strSettingValue = null;

				Action<CopyBibleVersesFormatSettings, String> fn;
				if (s_dictFlags.TryGetValue(strSettingName, out fn))
					fn(settings, strSettingValue);
			}

			return settings;
		}

		public Boolean NoCharFormatting { get; private set; }
		public Boolean NoParFormatting { get; private set; }
		public Boolean NoRedLetter { get; private set; }
		public Boolean NoFootnotes { get; private set; }
		public Boolean NoCitation { get; private set; }
		public Boolean NoHeadings { get; private set; }

		// NOTE: For Unicode Hebrew reasons, TransliterateHebrew, MichiganClaremont, and HebraicaII are mutually exclusive

		public Boolean TransliterateHebrew
		{
			get { return m_bTransliterateHebrew; }
			// Setting true goes through the helper, which clears the other two Hebrew options
			// first. Setting false clears only this option.
			private set { this.SetDependentHebrewSetting(value, ref m_bTransliterateHebrew); }
		}
		private Boolean m_bTransliterateHebrew;

		public Boolean MichiganClaremont
		{
			get { return m_bMichiganClaremont; }
			private set { this.SetDependentHebrewSetting(value, ref m_bMichiganClaremont); }
		}
		private Boolean m_bMichiganClaremont;

		public Boolean HebraicaII
		{
			get { return m_bHebraicaII; }
			private set { this.SetDependentHebrewSetting(value, ref m_bHebraicaII); }
		}
		private Boolean m_bHebraicaII;

		public Boolean NoHebrewAccents { get; private set; }
		public Boolean NoHebrewMarks { get; private set; }

		// NOTE: For Unicode polytonic Greek reasons - TransliterateGreek, BetaCode, GraecaII, and SGreek are mutually exclusive

		public Boolean TransliterateGreek
		{
			get { return m_bTransliterateGreek; }
			// The Greek options follow the same rule: "%BetaCode %SGreek" ends with BetaCode false
			// and SGreek true.
			private set { this.SetDependentGreekSetting(value, ref m_bTransliterateGreek); }
		}
		private Boolean m_bTransliterateGreek;

		public Boolean BetaCode
		{
			get { return m_bBetaCode; }
			private set { this.SetDependentGreekSetting(value, ref m_bBetaCode); }
		}
		private Boolean m_bBetaCode;

		public Boolean GraecaII
		{
			get { return m_bGraecaII; }
			private set { this.SetDependentGreekSetting(value, ref m_bGraecaII); }
		}
		private Boolean m_bGraecaII;

		public Boolean SGreek
		{
			get { return m_bSGreek; }
			private set { this.SetDependentGreekSetting(value, ref m_bSGreek); }
		}
		private Boolean m_bSGreek;

		public Boolean NoGreekAccents { get; private set; }
		public Boolean NoGreekMarks { get; private set; }

		public Boolean UseBibleParagraphs { get; private set; }

		public Boolean CopyAllText { get; private set; }
		public String HeaderStyle { get; private set; }
		public String ForEachVerseStyle { get; private set; }
		public String FooterStyle { get; private set; }
		public String FootnoteStyle { get; private set; }
		public String CitationStyle { get; private set; }

		/// <summary>
		/// When the new value is true, all four Greek fields are cleared before the write, so at
		/// most one of them ends up true. The ref argument is one of those four fields, so the
		/// clear has to come before the assignment or it would undo it.
		/// </summary>
		private void SetDependentGreekSetting(Boolean bSetValue, ref Boolean bFieldToSet)
		{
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
		/// Hebrew counterpart of the Greek helper, covering three fields. It uses the same
		/// clear-then-write order so the target field is not reset.
		/// </summary>
		private void SetDependentHebrewSetting(Boolean bSetValue, ref Boolean bFieldToSet)
		{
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
