namespace Sytato.DigitalLibrary.Documents.Handout
{
	/// <summary>
	/// The paper size a handout prints on (stored by name).
	/// </summary>
	public enum HandoutPageSize
	{
		NorthAmericaLetter,
	}
}
