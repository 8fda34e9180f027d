/*
 * Restarts the running app: it schedules the package's own launch intent with the alarm service
 * for one second ahead, then exits the process so that the alarm relaunches it.
 */
using Android.App;
using Android.Content;
using Java.Lang;

namespace Lorvinix.Mobile.Android
{
	public static class AndroidApplicationUtility
	{
		public static void RebootApp()
		{

			//call crash and restart app
			Context context = Application.Context;
			Intent intent = context.PackageManager.GetLaunchIntentForPackage(context.ApplicationContext.PackageName);
			PendingIntent mPendingIntent = PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.CancelCurrent);
			var mgr = (AlarmManager) context.GetSystemService("alarm");
			mgr.Set(AlarmType.Rtc, JavaSystem.CurrentTimeMillis() + 1000, mPendingIntent);
			JavaSystem.Exit(0);
		}
	}
}
