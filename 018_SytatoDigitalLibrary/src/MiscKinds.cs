namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The extra (not record) fields the library catalog can group by.
	/// </summary>
	public enum LibraryCatalogAdditionalField
	{
		None,
		License,
		ReadingStatus,
		// 019's library catalog view: the rank in a filtered list, the book edition (from the "edition:" trait)
		// and the mobile devices a resource is on.
		Rank,
		EditionKind,
		ObcGroupedByDeviceInstance,
	}

	/// <summary>
	/// How an image is shown.
	/// </summary>
	public enum MediaColor
	{
		OriginalColor,
		BlackAndWhite,
	}

	/// <summary>
	/// The script whose transliteration preference is set.
	/// </summary>
	public enum TransliterationPreferenceKind
	{
		Hebrew,
		Greek,
		Syriac,
	}

	/// <summary>
	/// How much of a citation to make from a MARC record.
	/// </summary>
	public enum MetadataUtilityCitationLength
	{
		Basic,
		Full,
	}

	public enum KeyLinkRuleKind
	{
		Resource,
		Collection,
	}

	/// <summary>
	/// How a shortcut shows: its icon, its label, or both.
	/// </summary>
	public enum ShortcutDisplayMode
	{
		IconAndLabel,
		IconOnly,
		LabelOnly,
	}

	/// <summary>
	/// Where a resource is in becoming available or unavailable.
	/// </summary>
	public enum ResourceAvailabilityTransitionState
	{
		Downloading,
		Available,
		Removing,
		Unavailable,
	}

	/// <summary>
	/// How a resource scan ended.
	/// </summary>
	public enum ResourceManagerScanResult
	{
		Completed,
		Canceled,
		Failed,
	}

	/// <summary>
	/// What happens when the user clicks a spot of a media item.
	/// </summary>
	public enum MediaMetadataSpotAction
	{
		ShowContent,
		ToggleObject,
	}
}
