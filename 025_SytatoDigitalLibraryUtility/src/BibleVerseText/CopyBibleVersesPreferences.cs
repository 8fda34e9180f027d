/*
 * Exposes the preferred copy-verses style id as a nullable Guid preference in the CopyBibleVerses
 * group. Each read of the property reopens the preference from the source rather than caching it.
 */
using System;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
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
