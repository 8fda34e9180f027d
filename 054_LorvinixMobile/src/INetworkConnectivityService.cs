namespace Lorvinix.Mobile
{
	/// <summary>
	/// Tells whether the device has a network connection; each platform registers its implementation.
	/// </summary>
	public interface INetworkConnectivityService
	{
		bool IsConnected { get; }
	}
}
