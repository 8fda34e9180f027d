/*
 * Extension method that passes an activity to the MvvmCross activity event registration service
 * for on-created event registration, but only when such a service is registered.
 */
using Android.App;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Views;

namespace Lorvinix.Mobile.ViewModels.Android.MvvmCross
{
  public static class MvxActivityEventRegistrationServiceUtility
  {
    public static void RegisterForEventsOnCreated<T>(this T activity) where T : Activity, IMvxEventSourceActivity
    {
      IMvxActivityEventRegistrationService activityRegistrationService;
      // TryResolve returns false if no service is registered, so the call then does nothing.
      if (Mvx.TryResolve<IMvxActivityEventRegistrationService>(out activityRegistrationService))
      {
        activityRegistrationService.RegisterForEventsOnCreated<T>(activity);
      }
    }
  }
}
