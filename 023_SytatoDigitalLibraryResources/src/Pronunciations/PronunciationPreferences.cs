/*
 * Gives typed access to the pronunciation preference settings. The constructor narrows the
 * supplied preferences source to its "Pronunciation" section, and the property opens the list of
 * preferred resource ids from that section anew on each read.
 */
using System.Collections.ObjectModel;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary.Resources.Pronunciations
{
    public sealed class PronunciationPreferences
    {
        #region Constructor

        public PronunciationPreferences(PreferencesSource preferencesSource)
        {
            m_preferencesSource = preferencesSource.SelectPreferences("Pronunciation");
        }

        #endregion

        #region Preferences

        public Preference<ReadOnlyCollection<string>> PreferredResourceIds { get { return m_preferencesSource.OpenPreference<ReadOnlyCollection<string>>("PreferredResourceIds"); } }

        #endregion

        #region Instance fields

        private readonly PreferencesSource m_preferencesSource;

        #endregion
    }
}
