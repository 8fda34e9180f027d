namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Describes the resource of a collapsable search result.
	/// </summary>
	public interface IResourceSearchResultMetadataProvider
	{
		string ResourceId { get; }
	}
}
