/*
 * Links an MvvmCross event-source activity to a new AuthenticatedActivityImpl by forwarding its
 * create, start and stop events, passing the saved-state bundle to OnCreate.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Lorvinix.Mobile.Accounts.ViewModels.Android.Reauthentication;
using Sytato.Utility.Logging;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Droid.Views;
using Lorvinix.Mobile.Accounts;
using Lorvinix.Mobile.Android.Utility.Java;
using Lorvinix.Mobile.ViewModels.Android.MvvmCross;
using Lorvinix.Mobile.ViewModels.Android.NavigationDrawer;
using Lorvinix.Mobile.ViewModels.Android.ActionBarCompat;

namespace Lorvinix.Mobile.Accounts.ViewModels.Android.Activity
{
    public static class AuthenticatedMvxActivityImpl
    {
        /// <summary>
        /// The base class constructors call this, so the handlers are in place before the
        /// activity's create event fires. The impl has no other owner and stays alive through these
        /// handlers.
        /// </summary>
        public static void Attach<T>(T activity) where T : FragmentActivity, IMvxEventSourceActivity
        {
            var impl = new AuthenticatedActivityImpl(activity);

            activity.CreateCalled += (sender, args) => impl.OnCreate(args.Value);
            activity.StartCalled += (sender, args) => impl.OnStart();
            activity.StopCalled += (sender, args) => impl.OnStop();
        }
    }
}
