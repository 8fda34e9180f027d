using Lorvinix.Mobile.Accounts.ViewModels.Android.Activity;

namespace Lorvinix.Flashcards.CompatViews
{
	/// <summary>
	/// The app's action-bar screens: MvvmCross AppCompat activities that show the sign-in dialog when the
	/// user's sign-in needs renewing.
	/// </summary>
	public abstract class MvxActionBarActivity : AuthenticatedActionBarActivityBase
	{
	}
}
