/*
 * Abstract contract for showing follow-up screens after sign-in or registration.
 */
namespace Lorvinix.Mobile.Accounts.ViewModels
{
    public abstract class AuthenticationViewModelProviderBase
    {
        public abstract bool ShowPostSignInViewModel();
        public abstract bool ShowPostRegisterViewModel();
    }
}
