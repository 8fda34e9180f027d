using System.Linq;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using Lorvinix.Mobile.Accounts.ViewModels.Android;
using Lorvinix.Mobile.Android.Utility.Java;
using Lorvinix.Mobile.ViewModels.Android.MvvmCross;

namespace Lorvinix.Flashcards
{
	/// <summary>
	/// Shows each view model in the activity named for it (StacksViewModel in StacksView), started from the
	/// application context with the request in its intent; a view model of the accounts' views (the sign-in) in the
	/// dialog whose ViewModel is of its type, on the screen in front.
	/// </summary>
	public sealed class OurPresenter : IMvxAndroidViewPresenter
	{
		public void Show(MvxViewModelRequest request)
		{
			string viewName = request.ViewModelType.Namespace.Replace(".Core", "") + "." + request.ViewModelType.Name.Replace("ViewModel", "View");
			System.Type viewType = typeof(OurPresenter).Assembly.GetType(viewName);
			if (viewType == null)
			{
				System.Type dialogType = AccountsAndroidSetupUtility.GetViewAssemblies().SelectMany(x => x.GetTypes())
					.FirstOrDefault(x => typeof(DialogFragment).IsAssignableFrom(x) && x.GetProperty("ViewModel")?.PropertyType == request.ViewModelType);
				var activity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity as FragmentActivity;
				if (dialogType != null && activity != null)
					((DialogFragment)Fragment.Instantiate(activity, dialogType.GetJavaName(), MvxViewModelUtility.SerializeFragmentRequest(request))).Show(activity.SupportFragmentManager, dialogType.Name);
				return;
			}
			Intent intent = Mvx.Resolve<IMvxAndroidViewModelRequestTranslator>().GetIntentFor(request);
			intent.SetAction(viewType.GetJavaName());
			intent.SetFlags(ActivityFlags.NewTask);
			Application.Context.StartActivity(intent);
		}
	}
}
