namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// The kind of search result a collapsable placeholder stands for.
	/// </summary>
	public enum PlaceHolderKind
	{
		Article,
		Image,
	}
}
