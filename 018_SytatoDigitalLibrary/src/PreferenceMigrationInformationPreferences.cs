/*
 * Exposes boolean flags in the MigrationInfo preferences section that record which groups of
 * stored settings have already been migrated. Each property opens its preference by a fixed key on
 * every access, and callers read or set the flag through the returned Preference object.
 */
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary {
    public class PreferenceMigrationInformationPreferences {

        #region Fields

        /// <summary>
        /// Already narrowed to the MigrationInfo section by the constructor.
        /// </summary>
        private readonly PreferencesSource m_preferences;

        #endregion

        public PreferenceMigrationInformationPreferences (PreferencesSource preferences) {
            m_preferences = preferences.SelectPreferences("MigrationInfo");
        }

        public Preference<bool> HasMigratedAppPreferences {
            get {
                return m_preferences.OpenPreference<bool>("HasMigratedAppPreferences ");
            }
        }

        public Preference<bool> HasMigratedAlertsPreferences {
            get {
                return m_preferences.OpenPreference<bool>("HasMigratedAlertsPreferences");
            }
        }

        public Preference<bool> HasMigratedUserDefinedReferenceRanges {
            get {
                return m_preferences.OpenPreference<bool>("HasMigratedUserDefinedReferenceRanges");
            }
        }

        /// <summary>
        /// Stored under its own key, independent of HasMigratedUserDefinedReferenceRanges.
        /// </summary>
        public Preference<bool> HasMigratedReferenceRangesUserDefined {
            get {
                return m_preferences.OpenPreference<bool>("HasMigratedReferenceRangesUserDefined");
            }
        }

        public Preference<bool> HasMigratedNotesPreferences {
            get {
                return m_preferences.OpenPreference<bool>("HasMigratedNotesPreferences");
            }
        }
    }
}
