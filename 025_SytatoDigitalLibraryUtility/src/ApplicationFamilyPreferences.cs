/*
 * Scopes a user preference source to its "ApplicationFamily" section and exposes the chosen
 * application family there as a nullable preference.
 */
using Sytato.Utility;
using Sytato.Utility.Preferences;
using System;

namespace Sytato.DigitalLibrary.Utility
{
    public sealed class ApplicationFamilyPreferences
    {
        private readonly PreferencesSource m_preferencesSource;

        public ApplicationFamilyPreferences(PreferencesSource userPreferences)
        {
            if (userPreferences == null)
            {
                throw new ArgumentNullException("userPreferences");
            }
            m_preferencesSource = userPreferences.SelectPreferences("ApplicationFamily");
        }

        public Preference<ApplicationFamily?> SelectedFamily
        {
            // Calls OpenPreference on every get; nothing is cached in this class, so each access
            // goes back to the scoped source.
            get { return m_preferencesSource.OpenPreference<ApplicationFamily?>("SelectedFamily"); }
        }
    }
}
