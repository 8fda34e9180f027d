/*
 * Abstract action bar activity base whose constructor adds reauthentication dialog handling to
 * every subclass instance.
 */
using Lorvinix.Mobile.ViewModels.Android.ActionBarCompat;

namespace Lorvinix.Mobile.Accounts.ViewModels.Android.Activity
{
    public abstract class AuthenticatedActionBarActivityBase : ActionBarActivityBase
    {
        protected AuthenticatedActionBarActivityBase() { AuthenticatedMvxActivityImpl.Attach(this); }
    }
}
