using JetBrains.Annotations;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Preferences are scoped under "Transliteration", then "SelectedFormat", keyed by the kind's
	/// name.
	/// </summary>
	public sealed class TransliterationPreferences
	{
		public TransliterationPreferences(PreferencesSource preferencesSource)
		{
			m_preferencesSource = preferencesSource.SelectPreferences("Transliteration");
		}

		/// <summary>
		/// Gets the preference that holds the name of the selected transliterator for the specified <see cref="TransliterationPreferenceKind"/>.
		/// </summary>
		[NotNull]
		public Preference<string> GetSelectedTransliterationFormatPreference(TransliterationPreferenceKind kind)
		{
			// The key is the enum member name, so renaming a member orphans stored selections.
			return m_preferencesSource.SelectPreferences("SelectedFormat").OpenPreference<string>(kind.ToString());
		}

		private readonly PreferencesSource m_preferencesSource;
	}
}
