/*
 * Exposes the list of user-defined reference ranges stored under "UserDefined" in the
 * "ReferenceRanges" section of a preferences source; each property access opens the preference
 * again.
 */
using Sytato.Utility.Preferences;
using System.Collections.ObjectModel;

namespace Lorvinix.Documents.Contracts.ReferenceRangePreferences
{
	public class ReferenceRangePreferences
	{
		private readonly PreferencesSource m_preferencesSource;
		public ReferenceRangePreferences(PreferencesSource preferencesSource)
		{
			m_preferencesSource = preferencesSource.SelectPreferences("ReferenceRanges");
		}
		public Preference<ReadOnlyCollection<UserDefinedReferenceRange>> UserDefinedReferenceRanges => m_preferencesSource.OpenPreference<ReadOnlyCollection<UserDefinedReferenceRange>>("UserDefined");
	}
}
