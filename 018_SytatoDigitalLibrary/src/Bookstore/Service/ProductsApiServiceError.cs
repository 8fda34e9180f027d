namespace Sytato.DigitalLibrary.Bookstore.Service
{
	/// <summary>
	/// Why a call to the products service gave no result: None on success.
	/// </summary>
	public enum ProductsApiServiceError
	{
		None,
		CommunicationFailure,
	}
}
