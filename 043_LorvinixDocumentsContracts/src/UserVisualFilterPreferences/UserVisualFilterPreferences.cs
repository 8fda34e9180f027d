/*
 * Opens preferences for one named visual filter inside the UserVisualFilters scope of a given
 * source. The filter name keys both the filter-wide preference and the per-resource collapsed
 * flag, so two instances built with the same name and source open the same keys.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Preferences;
using Sytato.Utility.Preferences.Json;
using Newtonsoft.Json;
using Lorvinix.Documents.Contracts.UserVisualFilterPreferences;

namespace Lorvinix.Documents.Contracts.UserVisualFilterPreferences
{
	/// <summary>
	/// Class UserVisualFilterPreferences is an abstraction of the preference organization
	/// needed to manipulate preferences regarding visual filters applied to a resource.
	/// </summary>
    public class UserVisualFilterPreferences
    {
        public UserVisualFilterPreferences(PreferencesSource preferencesSource, string userVisualFilterName)
		{
			// The name is checked before the source, so when both are null the exception names
			// userVisualFilterName.
			if (userVisualFilterName == null)
				throw new ArgumentNullException("userVisualFilterName");
			if (preferencesSource == null)
				throw new ArgumentNullException("preferencesSource");
			
			m_userVisualFilterName = userVisualFilterName;
			m_preferencesSource = preferencesSource;
		}

		public Preference<UserVisualFilterPreference> UserVisualFilterPreference { get { return UserVisualFilterPreferencesSource.OpenPreference<UserVisualFilterPreference>(m_userVisualFilterName); } }

		public Preference<bool?> IsCollapsedForResource(string resourceId)
		{
			// The key path is the filter name, then IsCollapsed, then the resource id; bool?
			// allows null besides true and false.
			return UserVisualFilterPreferencesSource.OpenPreference<bool?>(m_userVisualFilterName, "IsCollapsed", resourceId);
		}

		/// <summary>
		/// Selects the UserVisualFilters scope again on every access rather than caching it.
		/// </summary>
		protected PreferencesSource UserVisualFilterPreferencesSource { get { return m_preferencesSource.SelectPreferences("UserVisualFilters"); } }
        
        private readonly PreferencesSource m_preferencesSource;
        private readonly string m_userVisualFilterName;
    }
}
