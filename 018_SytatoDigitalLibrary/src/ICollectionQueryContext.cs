namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The resource collection a library catalog query runs within (handed by the caller to
	/// <see cref="LibraryCatalogIndex.GetRecordIdsMatchingQuery"/>).
	/// </summary>
	public interface ICollectionQueryContext
	{
	}
}
