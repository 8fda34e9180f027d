using Android.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Views;
using Lorvinix.Mobile.ViewModels.Android.MvvmCross;

namespace Lorvinix.Mobile.ViewModels.Android
{
  public static class AndroidSetupUtility
  {
    /// <summary>
    /// The lifetime monitor of the apps' setups. It is also the activity-event registration service: it hears
    /// the activities start and stop, and tells the app model when the app comes to the foreground.
    /// </summary>
    public static MvxAndroidLifetimeMonitor CreateLifetimeMonitor()
    {
      var monitor = new LifetimeMonitor();
      Mvx.RegisterSingleton<IMvxActivityEventRegistrationService>(monitor);
      return monitor;
    }

    private sealed class LifetimeMonitor : MvxAndroidLifetimeMonitor, IMvxActivityEventRegistrationService
    {
      private readonly object m_lock = new object();
      private int m_startedCount;
      private bool m_hasBeenActive;

      public void RegisterForEventsOnCreated<T>(T activity) where T : Activity, IMvxEventSourceActivity
      {
        activity.StartCalled += (sender, args) => OnActivityStarted();
        activity.StopCalled += (sender, args) => { lock (m_lock) m_startedCount--; };
      }

      /// <summary>
      /// The first started activity makes the app active; the very first time is a new session.
      /// </summary>
      private void OnActivityStarted()
      {
        bool isNewSession;
        lock (m_lock)
        {
          if (m_startedCount++ != 0)
            return;
          isNewSession = !m_hasBeenActive;
          m_hasBeenActive = true;
        }

        IMvxApplication application;
        if (Mvx.TryResolve(out application))
          (application as AppModelBase)?.OnApplicationActivated(isNewSession);
      }
    }
  }
}
