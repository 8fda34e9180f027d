namespace Sytato.DigitalLibrary.WebCache
{
	/// <summary>
	/// The outcome of a web cache download.
	/// </summary>
	public enum WebCacheStatus
	{
		Downloaded,
		Failed,
		Canceled,
	}
}
