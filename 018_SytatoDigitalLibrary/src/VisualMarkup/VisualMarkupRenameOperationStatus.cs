namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// The state of an operation renaming a visual markup style.
	/// </summary>
	public enum VisualMarkupRenameOperationStatus
	{
		NotStarted,
		Pending,
		Completed,
		Canceled,
		Aborted,
	}
}
