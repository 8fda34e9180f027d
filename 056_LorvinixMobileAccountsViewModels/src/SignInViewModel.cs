/*
 * Binds the sign-in screen's fields and runs its command: SignIn marks itself busy, awaits
 * AuthenticationManager.SignInAsync, turns the result into a status message and, only on success,
 * asks an AuthenticationViewModelProviderBase resolved from Mvx for the next screen.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Lorvinix.Mobile.ViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Lorvinix.Mobile.Accounts.ViewModels
{
    /// <summary>
    /// The sign-in screen: signs in with the e-mail address and password entered, then lets the registered
    /// <see cref="AuthenticationViewModelProviderBase"/> show the screen that follows.
    /// </summary>
    public sealed class SignInViewModel : ViewModelBase
    {
        private readonly AuthenticationManager m_authenticationManager;
        private string m_email;
        private string m_password;
        private bool m_isSigningIn;
        private string m_statusMessage;

        public SignInViewModel(AuthenticationManager authenticationManager)
        {
            m_authenticationManager = authenticationManager;
            // The command awaits SignIn and drops its result; its can-execute check is false while
            // IsSigningIn is true.
            SignInCommand = new MvxCommand(async () => await SignIn(), () => !IsSigningIn);
        }

        public string Title
        {
            get { return OurResources.SignInTitle; }
        }

        public string Email
        {
            get { return m_email; }
            set { SetPropertyField(nameof(Email), value, ref m_email); }
        }

        public string Password
        {
            get { return m_password; }
            set { SetPropertyField(nameof(Password), value, ref m_password); }
        }

        public bool IsSigningIn
        {
            get { return m_isSigningIn; }
            private set { SetPropertyField(nameof(IsSigningIn), value, ref m_isSigningIn); }
        }

        /// <summary>
        /// "Signing in…" while it runs, the reason when it failed, null otherwise.
        /// </summary>
        public string StatusMessage
        {
            get { return m_statusMessage; }
            private set { SetPropertyField(nameof(StatusMessage), value, ref m_statusMessage); }
        }

        public ICommand SignInCommand { get; }

        public async Task<AuthenticateResult> SignIn()
        {
            // Set before the await so the command reports it cannot run during the call and the
            // screen shows the busy message.
            IsSigningIn = true;
            StatusMessage = OurResources.SignInSigningIn;
            // Without ConfigureAwait the rest resumes on the captured context, so the property
            // changes below are raised there.
            AuthenticateResult result = await m_authenticationManager.SignInAsync(Email, Password);
            IsSigningIn = false;
            // Success clears the message, FailureCannotChangeUsers gets its own text, and any
            // other result gets the general failure text.
            StatusMessage = result == AuthenticateResult.Success ? null : result == AuthenticateResult.FailureCannotChangeUsers ? OurResources.SignInFailedCannotChangeUsers : OurResources.SignInFailed;

            AuthenticationViewModelProviderBase provider;
            // TryResolve gives false when no provider is registered; the sign-in still succeeds
            // but no screen follows.
            if (result == AuthenticateResult.Success && Mvx.TryResolve(out provider))
                provider.ShowPostSignInViewModel();
            return result;
        }
    }
}
