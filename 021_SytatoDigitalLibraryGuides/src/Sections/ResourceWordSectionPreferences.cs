/*
 * Gives typed access to one guide section's stored view mode. Each read of ViewMode opens the
 * "ViewMode" string preference in the GuideSections group, keyed by the section name.
 */
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public class ResourceWordSectionPreferences
    {
        public ResourceWordSectionPreferences( PreferencesSource preferencesSource, string resourceWordSectionName )
        {
            m_preferencesSource = preferencesSource;
            m_resourceWordSectionName = resourceWordSectionName;
        }

        public Preference<string> ViewMode
        {
            get
            {
                // A new Preference handle is opened on every access instead of being kept in a
                // field.
                return m_preferencesSource.
                    SelectPreferences( "GuideSections", m_resourceWordSectionName ).
                    OpenPreference<string>( "ViewMode" );
            }
        }

        private readonly PreferencesSource m_preferencesSource;
        private readonly string m_resourceWordSectionName;
    }
}
