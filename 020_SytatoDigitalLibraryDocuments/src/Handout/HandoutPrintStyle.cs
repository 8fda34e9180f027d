namespace Sytato.DigitalLibrary.Documents.Handout
{
	/// <summary>
	/// How a handout's pages are laid out when printed (stored by name).
	/// </summary>
	public enum HandoutPrintStyle
	{
		Booklet,
	}
}
