/*
 * Picks the first screen at app start: the main view model when the authentication manager reports
 * a signed-in user, otherwise the sign-in view model.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Platform;

namespace Lorvinix.Mobile.Accounts.ViewModels
{
    public class AuthenticatedAppStart<TViewModel, TSignInViewModel> : MvxNavigatingObject, IMvxAppStart
        where TViewModel : IMvxViewModel
        where TSignInViewModel : IMvxViewModel
    {
        private readonly AuthenticationManager m_authenticationManager;

        public AuthenticatedAppStart(AuthenticationManager authenticationManager)
        {
            m_authenticationManager = authenticationManager;
        }

        public void Start(object hint = null)
        {
            // A start hint is only traced and has no effect on which view model is shown.
            if (hint != null)
                MvxTrace.Trace("Hint ignored in default MvxAppStart");

            if (m_authenticationManager.IsSignedIn)
            {
                ShowViewModel<TViewModel>();
            }
            else
            {
                ShowViewModel<TSignInViewModel>();
            }
        }
    }
}
