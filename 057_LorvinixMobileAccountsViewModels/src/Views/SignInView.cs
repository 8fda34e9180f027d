using Android.App;
using Android.OS;
using Android.Support.V4.App;
using MvvmCross.Core.ViewModels;
using Lorvinix.Mobile.ViewModels.Android.MvvmCross;
using ViewModelLoader = Lorvinix.Mobile.ViewModels.Util.MvxViewModelUtility;

namespace Lorvinix.Mobile.Accounts.ViewModels.Android
{
    /// <summary>
    /// The sign-in dialog: its view model is loaded from the request in the fragment's arguments.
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
            return dialog;
        }
    }
}
