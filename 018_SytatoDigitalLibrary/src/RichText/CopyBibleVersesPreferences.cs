/*
 * Each read of PreferredStyleId opens the "PreferredStyleId" entry in the "CopyBibleVerses" group
 * again, so CopyBibleVersesManager and the migration strategy work on one shared stored value.
 */
using System;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary.RichText
{
	public class CopyBibleVersesPreferences
	{
	    private readonly PreferencesSource m_preferencesSource;

	    public CopyBibleVersesPreferences(PreferencesSource preferencesSource)
	    {
	        m_preferencesSource = preferencesSource;
	    }

	    public Preference<Guid?> PreferredStyleId
	    {
	        get { return m_preferencesSource.SelectPreferences("CopyBibleVerses").OpenPreference<Guid?>("PreferredStyleId"); }
	    }
	}
}
