/*
 * Scopes Guides panel preferences under a per-template branch, so each template name keeps its own
 * guide settings.
 */
using Sytato.Utility.Preferences;

namespace Lorvinix.Documents.Contracts.Panels
{
    public sealed class GuidePanelPreferences : PanelPreferences
    {
        private readonly string m_templateName;

        public GuidePanelPreferences(PreferencesSource userPreferences, string templateName)
            : base(userPreferences, "Guides")
        {
            m_templateName = templateName;
        }

        /// <summary>
        /// Resolves to Panel/Guides/[template]/IsCollapsed/sectionSettingsName; bool? lets an unset
        /// section be told apart from false.
        /// </summary>
        public Preference<bool?> IsCollapsed(string sectionSettingsName)
        {
            return GetPreferencesSource().SelectPreferences("IsCollapsed").OpenPreference<bool?>(sectionSettingsName);
        }

        protected override PreferencesSource GetPreferencesSource()
        {
            var prefsSource = base.GetPreferencesSource();
            // A null or empty template name leaves everything at the shared Guides level.
            if (!string.IsNullOrEmpty(m_templateName))
            {
                prefsSource = prefsSource.SelectPreferences(m_templateName);
            }
            return prefsSource;
        }
    }
}
