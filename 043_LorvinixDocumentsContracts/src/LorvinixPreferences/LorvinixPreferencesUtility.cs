namespace Lorvinix.Documents.Contracts.LorvinixPreferences
{
	/// <summary>
	/// Names for the synced user preferences; the items themselves are Lorvinix.Sync.PreferencesSyncItem.
	/// </summary>
	public static class LorvinixPreferencesUtility
	{
		/// <summary>
		/// Service name under which these records sync (the user-event name of the sync client).
		/// </summary>
		public const string ServiceName = "LorvinixPreferences";
	}
}
