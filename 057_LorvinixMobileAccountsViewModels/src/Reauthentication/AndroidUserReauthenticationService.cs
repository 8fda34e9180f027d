/*
 * Asks for reauthentication by sending a local broadcast, which started authenticated activities
 * receive and answer with a sign-in dialog. Sign-in state comes from the injected
 * AuthenticationManager.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.Content;
using Lorvinix.Mobile.Accounts;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace Lorvinix.Mobile.Accounts.ViewModels.Android.Reauthentication
{
    public class AndroidUserReauthenticationService : IUserReauthenticationService
    {
        /// <summary>
        /// The action name is this type's namespace plus a suffix, and the activities' intent
        /// filter uses the same value.
        /// </summary>
        public static readonly string ActionReauthenticate =
            typeof(AndroidUserReauthenticationService).Namespace + ".Reauthenticate";

        private readonly AuthenticationManager m_authenticationManager;

        public AndroidUserReauthenticationService(AuthenticationManager authenticationManager)
        {
            m_authenticationManager = authenticationManager;
        }

        public bool IsSignedIn
        {
            get { return m_authenticationManager.IsSignedIn; }
        }

        public void Reauthenticate()
        {
            // The broadcast is sent through the main thread dispatcher, whatever thread calls
            // Reauthenticate.
            Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(() =>
                LocalBroadcastManager.GetInstance(Application.Context).SendBroadcast(new Intent(ActionReauthenticate)));
        }
    }
}
