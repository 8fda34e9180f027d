using System;
using Sytato.Utility;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary.Guides
{
	/// <summary>
	/// Hands the user's preferences to an opened guide (<see cref="GuideTemplate.OpenGuide"/>) and
	/// so to its sections.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class GuidePreferencesHelper
	{
		public GuidePreferencesHelper(PreferencesSource preferencesSource)
		{
			if (preferencesSource == null)
				throw new ArgumentNullException("preferencesSource");
			m_preferencesSource = preferencesSource;
		}

		/// <summary>Gets the preferences the guide's sections read and write.</summary>
		public PreferencesSource PreferencesSource
		{
			get { return m_preferencesSource; }
		}

		readonly PreferencesSource m_preferencesSource;
	}
}
