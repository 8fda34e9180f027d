/*
 * Moves sync v1 CopyBibleVersesPreferences data into the PreferredStyleId preference; the base
 * class enumerates the v1 instances and parses each one into migration data before calling
 * MigrateCore.
 */
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary.RichText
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
            // Only the instance with an empty name is migrated; any other named instance is
            // ignored.
            if (preferenceName != "") return;
            CopyBibleVersesPreferences preferenceDefinitions = new CopyBibleVersesPreferences(m_preferencesSource);

            // An id already in the new store is kept; the v1 value, which may be null, is written
            // only when nothing is stored.
            if (preferenceDefinitions.PreferredStyleId.GetValue() == null)
            {
                preferenceDefinitions.PreferredStyleId.SetValue(migrationData.PreferredStyleId);
            }
        }
    }
}
