namespace Sytato.DigitalLibrary.Documents.PassageList
{
	/// <summary>
	/// An entry of a passage list: a reference or a heading.
	/// </summary>
	public enum PassageListItemKind
	{
		Reference,
		Heading,
	}
}
