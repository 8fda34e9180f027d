using Lorvinix.Mobile.ViewModels.Android.ActionBarCompat;

namespace Lorvinix.Mobile.ViewModels.Android.NavigationDrawer
{
  /// <summary>
  /// Base of the apps' screens with a navigation drawer beside the action bar.
  /// </summary>
  public abstract class NavigationDrawerActivityBase : ActionBarActivityBase
  {
  }
}
