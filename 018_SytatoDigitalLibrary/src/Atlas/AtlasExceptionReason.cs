namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// Why an atlas request failed.
	/// </summary>
	public enum AtlasExceptionReason
	{
		BadData,
		NotOnline,
		Unauthorized,
		WebServiceUnavailable,
		WebRequestTimeout,
		MapNotFound,
		MapExistsVersionChanged,
		MapExistsItemNotFound,
	}
}
