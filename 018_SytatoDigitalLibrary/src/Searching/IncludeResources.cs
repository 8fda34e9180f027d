namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Which resources a Bible verse grid has columns for.
	/// </summary>
	public enum IncludeResources
	{
		AllResources,
		ResourcesWithHits,
	}
}
