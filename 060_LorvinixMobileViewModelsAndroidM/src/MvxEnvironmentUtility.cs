/*
 * Ensures the MvvmCross Android setup singleton exists for the application context and is
 * initialized, logging under the caller's type name.
 */
using Android.App;
using Android.Util;
using MvvmCross.Droid.Platform;

namespace Lorvinix.Mobile.ViewModels.Android.MvvmCross
{
  public static class MvxEnvironmentUtility
  {
    public static void EnsureInitialized(object caller)
    {
      // caller must not be null, since its runtime type name is the log tag.
      Log.Debug(caller.GetType().Name, "Calling EnsureInitialized");
      var setup = MvxAndroidSetupSingleton.EnsureSingletonAvailable(Application.Context);
      setup.EnsureInitialized();
    }
  }
}
