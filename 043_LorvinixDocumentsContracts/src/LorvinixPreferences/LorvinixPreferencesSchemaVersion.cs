namespace Lorvinix.Documents.Contracts.LorvinixPreferences
{
	/// <summary>
	/// The preferences database versions whose upgrade step also mends the synced preferences. The preferences
	/// manager (062) hands its upgrade hook the version a step starts from, after the step's own SQL: 22 (adds
	/// IsDeleted, to 23), 23 (to 24) and 24 (to 25), so each fix runs once on its way to the current version 25.
	/// </summary>
	public enum LorvinixPreferencesSchemaVersion
	{
		/// <summary>
		/// Preferences synced as "User/x/Name" by the 'session' pre-release builds get their own names.
		/// </summary>
		Session = 22,

		/// <summary>
		/// The remaining "User/x/Name" rows are dropped, their own rows submitted again where needed.
		/// </summary>
		RemoveSessionsFromPreferences = 23,

		/// <summary>
		/// Preference values naming the old embedded font path get the new one.
		/// </summary>
		UpdateEmbedFontPaths = 24,
	}
}
