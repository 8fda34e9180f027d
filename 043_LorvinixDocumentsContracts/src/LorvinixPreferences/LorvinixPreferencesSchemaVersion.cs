namespace Lorvinix.Documents.Contracts.LorvinixPreferences
{
	/// <summary>
	/// The preferences database versions whose upgrade step carries a fix of the synced preferences; the
	/// preferences manager's upgrade hook receives the version the step starts from.
	/// </summary>
	public enum LorvinixPreferencesSchemaVersion
	{
		/// <summary>
		/// From 23: preferences synced as "User/x/Name" by the 'session' pre-release builds get their own names.
		/// </summary>
		Session = 23,

		/// <summary>
		/// From 24: the remaining "User/x/Name" rows are dropped, their own rows submitted again where needed.
		/// </summary>
		RemoveSessionsFromPreferences = 24,

		/// <summary>
		/// From 25: preference values naming the old embedded font path get the new one.
		/// </summary>
		UpdateEmbedFontPaths = 25,
	}
}
