namespace Lorvinix.Mobile.Android.PushNotifications
{
	/// <summary>
	/// Plain stand-in for the device's registration with the push notification service, which is not in the
	/// tree: the apps register it, nothing calls it.
	/// </summary>
	public sealed class PushNotificationManager
	{
	}
}
