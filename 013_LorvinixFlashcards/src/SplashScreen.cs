/*
 * Portrait launcher activity showing the SplashScreen layout while MvvmCross starts; NoHistory
 * drops it from the back stack once the app moves on.
 */
using Android.App;
using Android.Content.PM;
using MvvmCross.Droid.Views;

namespace Lorvinix.Flashcards
{
	[Activity(
			NoHistory = true,
            MainLauncher = true,
            Theme = "@style/Theme.Splash",
            Icon = "@drawable/app_icon",
      		ScreenOrientation = ScreenOrientation.Portrait)]
	public class SplashScreen : MvxSplashScreenActivity
	{
		public SplashScreen() : base(Resource.Layout.SplashScreen)
        {
        }
	}
}
