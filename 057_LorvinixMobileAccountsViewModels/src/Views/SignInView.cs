using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using MvvmCross.Core.ViewModels;
using Lorvinix.Mobile.ViewModels.Android.MvvmCross;
using ViewModelLoader = Lorvinix.Mobile.ViewModels.Util.MvxViewModelUtility;

namespace Lorvinix.Mobile.Accounts.ViewModels.Android
{
    /// <summary>
    /// The sign-in dialog: its view model is loaded from the request in the fragment's arguments; it asks for the
    /// e-mail address and password.
    /// </summary>
    public class SignInView : DialogFragment
    {
        public SignInViewModel ViewModel { get; private set; }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            MvxViewModelRequest request = MvxViewModelUtility.DeserializeFragmentRequest(Arguments);
            ViewModel = ViewModelLoader.LoadViewModel<SignInViewModel>(new MvxBundle(request?.ParameterValues), null);

            Dialog dialog = base.OnCreateDialog(savedInstanceState);
            dialog.SetTitle(ViewModel.Title);

            // The e-mail address and password fields; the button hands them to the view model and signs in; below
            // it, the view model's status (signing in, or why the sign-in failed).
            var email = new EditText(Activity) { Hint = OurResources.UserNameHint };
            var password = new EditText(Activity) { Hint = OurResources.PasswordHint };
            var signIn = new Button(Activity) { Text = OurResources.SignInTitle };
            signIn.Click += (sender, e) =>
            {
                ViewModel.Email = email.Text;
                ViewModel.Password = password.Text;
                ViewModel.SignInCommand.Execute(null);
            };
            var status = new TextView(Activity);
            ViewModel.PropertyChanged += (sender, e) => status.Text = ViewModel.StatusMessage;
            var layout = new LinearLayout(Activity);
            layout.AddView(email);
            layout.AddView(password);
            layout.AddView(signIn);
            layout.AddView(status);
            dialog.SetContentView(layout);
            return dialog;
        }
    }
}
