using System;

namespace Lorvinix.Mobile.Android.PushNotifications
{
	/// <summary>
	/// Callback for when the device has attempted to register for push notifications.
	/// </summary>
	public sealed class PushNotificationRegistrationEventArgs : EventArgs
	{
		/// <summary>
		/// Token is expected only when Success is true; neither value is validated here.
		/// </summary>
		public PushNotificationRegistrationEventArgs (bool success, string notificationToken)
		{
			NotificationToken = notificationToken;
			Success = success;
		}

		public bool Success { get; private set;	}
		public string NotificationToken { get; private set; }
	}
}
