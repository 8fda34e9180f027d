namespace Sytato.Utility
{
	/// <summary>
	/// Process-wide switches the library's code reads (the notes sync factory names it Sytato.Utility.Settings).
	/// Internal to this assembly: a public type of this name would clash with the clients' own Properties.Settings.
	/// </summary>
	internal static class Settings
	{
		/// <summary>
		/// Whether sync repositories build item ids from the items' own ids (so tests see the same ids on every run) instead of new guids.
		/// </summary>
		public static bool IsUseIdsForSyncTestingEnabled { get; set; }
	}
}
