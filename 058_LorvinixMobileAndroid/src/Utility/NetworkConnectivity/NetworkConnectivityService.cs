/*
 * Answers whether the device is online by asking Android's connectivity service again on each read
 * of IsConnected, so no result is cached.
 */
using Android.App;
using Android.Content;
using Android.Net;

namespace Lorvinix.Mobile.Android.Utility.NetworkConnectivity
{
	/// <summary>
	/// The device's network state, from its connectivity service.
	/// </summary>
	public sealed class NetworkConnectivityService : INetworkConnectivityService
	{
		public bool IsConnected
		{
			get
			{
				var connectivityManager = (ConnectivityManager) Application.Context.GetSystemService(Context.ConnectivityService);
				NetworkInfo activeNetwork = connectivityManager?.ActiveNetworkInfo;
				// A missing connectivity manager or no active network counts as not connected.
				return activeNetwork != null && activeNetwork.IsConnected;
			}
		}
	}
}
