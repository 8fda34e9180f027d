namespace Sytato.DigitalLibrary.ResourceNavigation
{
	/// <summary>
	/// The steps a resource can be navigated by.
	/// </summary>
	public enum ResourceNavigationUnit
	{
		Book,
		Chapter,
		Verse,
		Page,
		Reference,
	}
}
