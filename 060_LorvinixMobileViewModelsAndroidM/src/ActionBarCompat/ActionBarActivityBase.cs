using MvvmCross.Droid.Support.V7.AppCompat;
using Lorvinix.Mobile.ViewModels.Android.MvvmCross;

namespace Lorvinix.Mobile.ViewModels.Android.ActionBarCompat
{
  /// <summary>
  /// Base of the apps' action-bar screens: an MvvmCross AppCompat activity whose lifecycle events the app's
  /// registration service (if any) hears from its creation on.
  /// </summary>
  public abstract class ActionBarActivityBase : MvxAppCompatActivity
  {
    protected ActionBarActivityBase()
    {
      this.RegisterForEventsOnCreated();
    }
  }
}
