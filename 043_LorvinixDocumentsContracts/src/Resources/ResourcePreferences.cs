using System;
using Sytato.Utility.Preferences;

namespace Lorvinix.Documents.Contracts.Resources
{
	/// <summary>
	/// The synced preferences of one resource, under "Resources/{resourceId}".
	/// </summary>
	public sealed class ResourcePreferences
	{
		public ResourcePreferences(PreferencesSource userPreferences, string resourceId)
		{
			if (userPreferences == null)
				throw new ArgumentNullException(nameof(userPreferences));
			m_preferencesSource = userPreferences.SelectPreferences("Resources", resourceId);
		}

		/// <summary>
		/// Where playback of the article's media stopped, in milliseconds (0 when never played).
		/// </summary>
		public Preference<int> GetMediaPosition(string articleName)
		{
			return m_preferencesSource.SelectPreferences("MediaPosition").OpenPreference<int>(articleName);
		}

		private readonly PreferencesSource m_preferencesSource;
	}
}
