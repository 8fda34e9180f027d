namespace Shared.Api
{
	/// <summary>
	/// The platform's library catalog, as the mobile reader app hands it to MobileReaderAppApi.
	/// </summary>
	public interface IPlatformLibraryCatalog
	{
	}
}
