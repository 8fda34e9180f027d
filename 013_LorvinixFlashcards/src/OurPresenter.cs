using Android.App;
using Android.Content;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using Lorvinix.Mobile.Android.Utility.Java;

namespace Lorvinix.Flashcards
{
	/// <summary>
	/// Shows each view model in the activity named for it (StacksViewModel in StacksView), started from the
	/// application context with the request in its intent.
	/// </summary>
	public sealed class OurPresenter : IMvxAndroidViewPresenter
	{
		public void Show(MvxViewModelRequest request)
		{
			string viewName = request.ViewModelType.Namespace.Replace(".Core", "") + "." + request.ViewModelType.Name.Replace("ViewModel", "View");
			System.Type viewType = typeof(OurPresenter).Assembly.GetType(viewName);
			if (viewType == null)
				return;
			Intent intent = Mvx.Resolve<IMvxAndroidViewModelRequestTranslator>().GetIntentFor(request);
			intent.SetAction(viewType.GetJavaName());
			intent.SetFlags(ActivityFlags.NewTask);
			Application.Context.StartActivity(intent);
		}
	}
}
