/*
 * Copies the transliteration formats held in TransliterationMigrationData into the transliteration
 * preferences stored in the given PreferencesSource. The strategy registers under the name
 * "TransliterationPreferences". MigrateCore copies only when it is given an empty preference name.
 * Each language is checked and filled separately, so a format that is already set for one language
 * does not block migration of the others.
 */
using System;

using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary
{
	public class TransliterationMigrationStrategy : PreferencesMigrationStrategy<TransliterationMigrationData>
	{
		private readonly PreferencesSource m_preferencesSource;

		public TransliterationMigrationStrategy(PreferencesSource preferencesSource)
			:base("TransliterationPreferences")
		{
			m_preferencesSource = preferencesSource;
		}

		protected override void MigrateCore(string preferenceName, TransliterationMigrationData migrationData)
		{
			// Any non-empty name returns early. A null name is also not equal to String.Empty, so
			// it returns here too.
			if (preferenceName != String.Empty)
				return;

			var transliterationPrefs = new TransliterationPreferences(m_preferencesSource);

			//Don't copy over anything if preferences exist already.

			if(transliterationPrefs.GetSelectedTransliterationFormatPreference(TransliterationPreferenceKind.Hebrew).GetValue() == null)
				transliterationPrefs.GetSelectedTransliterationFormatPreference(TransliterationPreferenceKind.Hebrew).SetValue(migrationData.CurrentHebrewTransliterationFormat);

			// Each kind is tested on its own. For example, if Hebrew is already set but Greek and
			// Syriac are not, only Greek and Syriac are written. A null format in the migration
			// data is passed to SetValue as is.
			if (transliterationPrefs.GetSelectedTransliterationFormatPreference(TransliterationPreferenceKind.Greek).GetValue() == null)
				transliterationPrefs.GetSelectedTransliterationFormatPreference(TransliterationPreferenceKind.Greek).SetValue(migrationData.CurrentGreekTransliterationFormat);

			if (transliterationPrefs.GetSelectedTransliterationFormatPreference(TransliterationPreferenceKind.Syriac).GetValue() == null)
				transliterationPrefs.GetSelectedTransliterationFormatPreference(TransliterationPreferenceKind.Syriac).SetValue(migrationData.CurrentSyriacTransliterationFormat);
		}
	}
}
