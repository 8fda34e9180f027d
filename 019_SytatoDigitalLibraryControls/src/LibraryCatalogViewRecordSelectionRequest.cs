namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// What a key in the text box tied to the library catalog view asks of the view's selection.
	/// </summary>
	public enum LibraryCatalogViewRecordSelectionRequest
	{
		None,
		Next,
		Previous,
		Open,
	}
}
