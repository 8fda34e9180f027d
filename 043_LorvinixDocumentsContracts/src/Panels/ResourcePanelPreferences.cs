/*
 * Preferences for the Resource panel, scoped further by resource id, plus a General section shared
 * by all resources.
 */
using Sytato.Utility;
using Sytato.Utility.Preferences;

namespace Lorvinix.Documents.Contracts.Panels
{
    public sealed class ResourcePanelPreferences : PanelPreferences
    {
        private readonly string m_resourceId;

        public ResourcePanelPreferences(PreferencesSource userPreferences, string resourceId)
            : base(userPreferences, "Resource")
        {
            m_resourceId = resourceId;
        }

        /// <summary>
        /// Calls base.GetPreferencesSource directly, bypassing the override below, so General sits
        /// at Panel/Resource/General for every resource id.
        /// </summary>
        public ResourceViewGeneralPreferences GeneralPreferences
        {
            get
            {
                return new ResourceViewGeneralPreferences(
                    base.GetPreferencesSource().SelectPreferences("General"));
            }
        }

        protected override PreferencesSource GetPreferencesSource()
        {
            var prefsSource = base.GetPreferencesSource();
            // With a non-empty id, FloatingWindowPlacement and Settings resolve under
            // Panel/Resource/[id]; otherwise under Panel/Resource.
            if (!string.IsNullOrEmpty(m_resourceId))
            {
                prefsSource = prefsSource.SelectPreferences(m_resourceId);
            }
            return prefsSource;
        }
    }
    
    public sealed class ResourceViewGeneralPreferences
    {
        private readonly PreferencesSource m_preferencesSource;

        /// <summary>
        /// Internal constructor; instances come from GeneralPreferences, which supplies the source.
        /// </summary>
        internal ResourceViewGeneralPreferences(PreferencesSource preferencesSource)
        {
            m_preferencesSource = preferencesSource;
        }

        public Preference<string> PrintColumnMode
        {
            get { return m_preferencesSource.OpenPreference<string>("PrintColumnMode"); }
        }

        public Preference<string> LastCitationFormatName
        {
            // The property name and the stored key differ: the value lives under
            // "LastCitationFormat".
            get { return m_preferencesSource.OpenPreference<string>("LastCitationFormat"); }
        }
    }
}
