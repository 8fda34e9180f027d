using System;
using Sytato.Utility;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary.Guides
{
	/// <summary>
	/// The user's preferences of one section, kept under the "GuideSections" group by the section's name.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class GuideSectionPreferences
	{
		public GuideSectionPreferences(PreferencesSource preferencesSource, string strSectionName)
		{
			if (preferencesSource == null)
				throw new ArgumentNullException("preferencesSource");
			if (strSectionName == null)
				throw new ArgumentNullException("strSectionName");
			m_preferencesSource = preferencesSource;
			m_strSectionName = strSectionName;
		}

		/// <summary>Gets the name of the outline the section's quick-outline command last pasted into.</summary>
		public Preference<string> GetQuickOutlinePasteTarget()
		{
			return m_preferencesSource.SelectPreferences("GuideSections", m_strSectionName).OpenPreference<string>("QuickOutlinePasteTarget");
		}

		readonly PreferencesSource m_preferencesSource;
		readonly string m_strSectionName;
	}
}
