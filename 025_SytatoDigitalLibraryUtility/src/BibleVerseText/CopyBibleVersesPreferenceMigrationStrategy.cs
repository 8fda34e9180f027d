/*
 * Carries the copy-verses preferred style from older XML data into current preferences. The data
 * class reads the PreferredStyleId attribute and converts it to a Guid. The strategy then writes
 * that value only when no preferred style is stored yet.
 */
using System;
using System.Xml;
using Lorvinix.Documents.Contracts.CbvStyles;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
    public class CopyBibleVersesPreferenceMigrationStrategy : PreferencesMigrationStrategy<CopyBibleVersesPreferenceMigrationData>
    {
        private readonly PreferencesSource m_preferencesSource;

        public CopyBibleVersesPreferenceMigrationStrategy(PreferencesSource preferencesSource) : base("CopyBibleVersesPreferences")
        {
            m_preferencesSource = preferencesSource;
        }

        protected override void MigrateCore(string preferenceName, CopyBibleVersesPreferenceMigrationData migrationData)
        {
            if (preferenceName == "")
            {
                var preferences = new CopyBibleVersesPreferences(m_preferencesSource);

                // An existing value wins, so running the migration again does not overwrite a
                // style chosen since.
                if (preferences.PreferredStyleId.GetValue() == null)
                {
                    preferences.PreferredStyleId.SetValue(migrationData.PreferredStyleId);
                }                
            }
        }
    }

    public class CopyBibleVersesPreferenceMigrationData : IMigrationData
    {
        public Guid? PreferredStyleId { get; private set; }

        public void LoadFromXml(XmlReader reader)
        {
            string idAttribute = reader.GetAttribute("PreferredStyleId");
            // A missing or empty attribute leaves PreferredStyleId null, so the strategy stores
            // null.
            if (!string.IsNullOrEmpty(idAttribute))
            {
                PreferredStyleId = StyleSyncItem.ConvertIdToGuid(idAttribute);
            }
        }
    }
}
