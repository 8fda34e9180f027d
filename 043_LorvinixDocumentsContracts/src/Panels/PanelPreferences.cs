/*
 * Base for per-panel preference sets: every preference opens under "Panel" and the panel kind
 * name, and subclasses override GetPreferencesSource to add deeper levels.
 */
using Sytato.Utility;
using Sytato.Utility.Preferences;

namespace Lorvinix.Documents.Contracts.Panels
{
    public class PanelPreferences
    {
        private readonly PreferencesSource m_userPreferences;
        private readonly string m_panelKindName;

        public PanelPreferences(PreferencesSource userPreferences, string panelKindName)
        {
            m_userPreferences = userPreferences;
            m_panelKindName = panelKindName;
        }

        /// <summary>
        /// Both properties go through the virtual GetPreferencesSource, so a subclass's extra
        /// scoping applies to them too.
        /// </summary>
        public Preference<string> FloatingWindowPlacement
        {
            get { return GetPreferencesSource().OpenPreference<string>("FloatingWindowPlacement"); }
        }

        public Preference<ParametersDictionary> Settings
        {
            get { return GetPreferencesSource().OpenPreference<ParametersDictionary>("Settings"); }
        }

        protected virtual PreferencesSource GetPreferencesSource()
        {
            return m_userPreferences.SelectPreferences("Panel", m_panelKindName);
        }
    }
}
