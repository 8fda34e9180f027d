/*
 * Shows a sign-in dialog fragment on an activity when a local reauthenticate broadcast arrives,
 * and dismisses it on any authentication state change. OnStart attaches the broadcast receiver and
 * the AuthenticationManager handler, and OnStop detaches them, so requests are handled only while
 * the activity is started. A fragment tag marks the dialog, and lookups by that tag keep at most
 * one dialog per activity.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Lorvinix.Mobile.Accounts.ViewModels.Android.Reauthentication;
using Sytato.Utility.Logging;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Lorvinix.Mobile.Accounts;
using Lorvinix.Mobile.Android.Utility.Java;
using Lorvinix.Mobile.ViewModels.Android.MvvmCross;

namespace Lorvinix.Mobile.Accounts.ViewModels.Android.Activity
{
    public class AuthenticatedActivityImpl
    {
        private static readonly Logger Log = LogManager.GetLogger(typeof(AuthenticatedActivityImpl).Name);

        /// <summary>
        /// Lookups by this tag decide whether a dialog is already showing and which fragment to
        /// dismiss.
        /// </summary>
        private const string c_reauthenticationFragmentTag = "ReauthenticationFragment";
        private readonly ReauthenticateBroadcastReceiver m_reauthenticateBroadcastReceiver;
        private readonly FragmentActivity m_activity;

        public AuthenticatedActivityImpl(FragmentActivity activity)
        {
            m_activity = activity;
            // The receiver keeps a back reference so that its OnReceive can call the private
            // OnReauthenticationRequested.
            m_reauthenticateBroadcastReceiver = new ReauthenticateBroadcastReceiver { Activity = this };
        }

        public void OnCreate(Bundle bundle)
        {
            // A non-null bundle means the activity is being recreated, so a dialog restored from
            // saved state is dismissed.
            if (bundle != null)
            {
                var signInViewFragment = (SignInView)m_activity.SupportFragmentManager.FindFragmentByTag(c_reauthenticationFragmentTag);
                if (signInViewFragment != null)
                    signInViewFragment.DismissAllowingStateLoss();
            }
        }

        public void OnStart()
        {
            // Only local broadcasts with the reauthenticate action reach the receiver. OnStop
            // undoes both registrations made here.
            var filter = new IntentFilter(AndroidUserReauthenticationService.ActionReauthenticate);
            LocalBroadcastManager.GetInstance(m_activity).RegisterReceiver(m_reauthenticateBroadcastReceiver, filter);

            Mvx.Resolve<AuthenticationManager>().AuthenticationStateChanged += OnAuthenticationStateChanged;
        }

        public void OnStop()
        {
            LocalBroadcastManager.GetInstance(m_activity).UnregisterReceiver(m_reauthenticateBroadcastReceiver);

            Mvx.Resolve<AuthenticationManager>().AuthenticationStateChanged -= OnAuthenticationStateChanged;
        }

        /// <summary>
        /// Any state change closes an open dialog, and DismissAllowingStateLoss avoids an exception
        /// if instance state has already been saved.
        /// </summary>
        private void OnAuthenticationStateChanged(object sender, System.EventArgs eventArgs)
        {
            var signInViewFragment = (SignInView)m_activity.SupportFragmentManager.FindFragmentByTag(c_reauthenticationFragmentTag);
            if (signInViewFragment != null)
                signInViewFragment.DismissAllowingStateLoss();
        }

        private void OnReauthenticationRequested()
        {
            // A request arriving while the dialog is present is ignored, so repeated broadcasts do
            // not stack dialogs.
            var signInViewFragment = (SignInView)m_activity.SupportFragmentManager.FindFragmentByTag(c_reauthenticationFragmentTag);
            if (signInViewFragment != null)
            {
                Log.Info("Skipping reauthentication request because the active activity {0} is already showing it", m_activity);
                return;
            }

            Log.Info("Showing reauthentication dialog on active activity {0}", m_activity);
            // The Reason entry travels with the SignInViewModel request, which is serialized into
            // the fragment's arguments.
            var request = new MvxViewModelRequest(typeof(SignInViewModel),
                new MvxBundle(new Dictionary<string, string> { { "Reason", "Reauthenticate" } }), null, null);
            signInViewFragment = (SignInView)global::Android.Support.V4.App.Fragment.Instantiate(m_activity,
                JavaUtility.GetJavaName<SignInView>(), MvxViewModelUtility.SerializeFragmentRequest(request));
            signInViewFragment.Show(m_activity.SupportFragmentManager, c_reauthenticationFragmentTag);
            // Runs the show transaction at once, so a tag lookup for a request that follows right
            // after finds this dialog.
            m_activity.SupportFragmentManager.ExecutePendingTransactions();
        }

        private class ReauthenticateBroadcastReceiver : BroadcastReceiver
        {
            public AuthenticatedActivityImpl Activity { private get; set; }

            public override void OnReceive(Context context, Intent intent)
            {
                Activity.OnReauthenticationRequested();
            }
        }
    }
}
