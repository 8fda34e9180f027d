namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// How a style is shown in a preview: with its markup applied, or as plain text.
	/// </summary>
	public enum VisualMarkupPreview
	{
		ApplyMarkup,
		NoMarkup,
	}
}
