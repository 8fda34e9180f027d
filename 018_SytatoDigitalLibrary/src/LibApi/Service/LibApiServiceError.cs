namespace Sytato.DigitalLibrary.LibApi.Service
{
	/// <summary>
	/// Why a call to the LibApi service gave no result: None on success.
	/// </summary>
	public enum LibApiServiceError
	{
		None,
		CommunicationFailure,
	}
}
