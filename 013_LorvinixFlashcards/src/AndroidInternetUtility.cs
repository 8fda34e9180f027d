/*
 * Context extension helpers. One asks the connectivity service for the active network and returns
 * true only when a network exists and reports itself connected. The other shows a long toast
 * saying no internet was detected.
 */
using Android.Content;
using Android.Net;
using Android.Widget;

namespace Lorvinix.Flashcards
{
    public static class AndroidInternetUtility
    {
        public static bool HasActiveNetwork(this Context context)
        {
            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
            return (activeConnection != null) && activeConnection.IsConnected;
        }

        public static void ShowNoNetworkToast(this Context context)
        {
            Toast.MakeText(context, "No Internet Detected.", ToastLength.Long).Show();
        }
    }
}
