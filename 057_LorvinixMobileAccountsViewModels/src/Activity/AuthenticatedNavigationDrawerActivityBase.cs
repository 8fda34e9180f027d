/*
 * Abstract navigation drawer activity base whose constructor adds reauthentication dialog handling
 * to every subclass instance.
 */
using Lorvinix.Mobile.ViewModels.Android.NavigationDrawer;

namespace Lorvinix.Mobile.Accounts.ViewModels.Android.Activity
{
    public abstract class AuthenticatedNavigationDrawerActivityBase : NavigationDrawerActivityBase
    {
        protected AuthenticatedNavigationDrawerActivityBase() { AuthenticatedMvxActivityImpl.Attach(this); }
    }
}
