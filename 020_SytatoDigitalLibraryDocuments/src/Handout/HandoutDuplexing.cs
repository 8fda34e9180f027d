namespace Sytato.DigitalLibrary.Documents.Handout
{
	/// <summary>
	/// How a handout prints on the sheet's sides (stored by name).
	/// </summary>
	public enum HandoutDuplexing
	{
		DoubleSide,
	}
}
