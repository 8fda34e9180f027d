using Lorvinix.Documents.Contracts.BookmarkPreferences;
using Sytato.Utility.Preferences;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The bookmark slots in the user's preferences: scoped under "Bookmarks", one preference per slot
	/// keyed by its position index.
	/// </summary>
	public sealed class BookmarkPreferences
	{
		public BookmarkPreferences(PreferencesSource preferencesSource)
		{
			m_preferencesSource = preferencesSource.SelectPreferences("Bookmarks");
		}

		public Preference<BookmarkPreference> GetBookMarkPreference(int nPositionIndex)
		{
			return m_preferencesSource.OpenPreference<BookmarkPreference>(nPositionIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		private readonly PreferencesSource m_preferencesSource;
	}
}
