namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The traditional divisions of the Bible's books (see <see cref="BibleDivisionUtility.GetBibleDivision"/>).
	/// </summary>
	public enum BibleDivision
	{
		Pentateuch,
		OtHistory,
		Poetry,
		MajorProphets,
		MinorProphets,
		Deuterocanon,
		Apocrypha,
		Gospels,
		NtHistory,
		PaulineEpistles,
		GeneralEpistles,
		Apocalypse,
		Appendix,
	}

	/// <summary>
	/// The part of the canon a division belongs to (see <see cref="BibleDivisionUtility.GetScopeFromDivision"/>).
	/// </summary>
	public enum BiblicalScope
	{
		OldTestament,
		NewTestament,
		ExtraCanonical,
	}
}
