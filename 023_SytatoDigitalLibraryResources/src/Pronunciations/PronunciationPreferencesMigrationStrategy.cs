/*
 * Moves pronunciation preferences saved under the "PronunciationPreferences" name into the current
 * store. The base class loads a PronunciationPreferencesMigrationData and hands it to MigrateCore,
 * which writes its preferred resource ids through a PronunciationPreferences built on the same
 * preferences source.
 */
using Sytato.Utility;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary.Resources.Pronunciations
{
    public sealed class PronunciationPreferencesMigrationStrategy : PreferencesMigrationStrategy<PronunciationPreferencesMigrationData>
    {
        #region Constructor
        public PronunciationPreferencesMigrationStrategy(PreferencesSource preferencesSource)
            : base("PronunciationPreferences")
        {
            m_preferencesSource = preferencesSource;
        }
        #endregion



        #region Overridden methods

        protected override void MigrateCore(string preferenceName, PronunciationPreferencesMigrationData migrationData)
        {
            // Don't migrate  any of sub preferences since existing PronunciationPreferences     
            // contain a mix of global and localized values        
            if (preferenceName != "")
                return;

            var pronunciationPreferences = new PronunciationPreferences(m_preferencesSource);

            // Only fills the setting when it has no value yet, so an id list already saved in the
            // current store is never overwritten by migrated data.
            if (pronunciationPreferences.PreferredResourceIds.GetValue() == null)
                pronunciationPreferences.PreferredResourceIds.SetValue(migrationData.PreferredResourceIds);
        }

        #endregion
        #region Instance Fields

        private readonly PreferencesSource m_preferencesSource;

        #endregion
    }
}
