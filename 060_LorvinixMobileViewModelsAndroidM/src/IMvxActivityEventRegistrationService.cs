using Android.App;
using MvvmCross.Platform.Droid.Views;

namespace Lorvinix.Mobile.ViewModels.Android.MvvmCross
{
  /// <summary>
  /// Hooks app-wide handlers onto an activity's MvvmCross lifecycle events when it is created; the app registers its
  /// implementation, if it has one.
  /// </summary>
  public interface IMvxActivityEventRegistrationService
  {
    void RegisterForEventsOnCreated<T>(T activity) where T : Activity, IMvxEventSourceActivity;
  }
}
