namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// The unit that inline search hits are shown in.
	/// </summary>
	public enum ContextualizationKind
	{
		Verse,
	}
}
