namespace Lorvinix.Documents.Contracts.Shortcuts
{
	/// <summary>
	/// What a shortcut shows: its icon, its label, or both.
	/// </summary>
	public enum ShortcutDisplayMode
	{
		IconAndLabel = 0,
		IconOnly = 1,
		LabelOnly = 2,
	}
}
