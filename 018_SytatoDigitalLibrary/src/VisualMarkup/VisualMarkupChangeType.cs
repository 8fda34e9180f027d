namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// The kind of change made to visual markup.
	/// </summary>
	public enum VisualMarkupChangeType
	{
		Added,
		Changed,
		Deleted,
	}
}
