/*
 * Activity for a stack's sections, with StacksView as its up-navigation parent. Once MvvmCross
 * sets the view model, it loads the layout and binds the activity Title to StackTitle; rotation
 * and keyboard changes are listed in ConfigurationChanges, so they don't recreate the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Views;
using MvvmCross.Binding.Droid.Views;
using Lorvinix.Flashcards.Core;
using Android.Content;

namespace Lorvinix.Flashcards
{
	[Activity (Theme = "@style/Theme.AppCompat.Light", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize), ParentActivity=typeof(StacksView))]
	[MetaData("android.support.PARENT_ACTIVITY", Value="lorvinix.flashcards.StacksView")]
	public class SectionsView : CompatViews.MvxActionBarActivity
	{
		protected override void OnViewModelSet()
		{
			SetContentView(Resource.Layout.SectionsView);

			var bindingSet = this.CreateBindingSet<SectionsView, SectionsViewModel>();
			bindingSet.Bind().For(x => x.Title).To(vm => vm.StackTitle);
			bindingSet.Apply();
		}
	}
}
