/*
 * Opens the HasMigratedRatingToMyRating flag in the ResourceCollections section of the given
 * source, selecting the section anew on every call.
 */
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary {
    public class ResourceCollectionPreferences {

        #region Fields

        private readonly PreferencesSource m_preferences;

        #endregion


        public ResourceCollectionPreferences (PreferencesSource preferences) {
            m_preferences = preferences;
        }

        public Preference<bool> GetHasMigratedRatingToMyRating () {
            return m_preferences.SelectPreferences("ResourceCollections").OpenPreference<bool>("HasMigratedRatingToMyRating");
        }
    }
}
