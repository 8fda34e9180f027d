using System;
using Sytato.Utility.Logging;

namespace Sytato.Utility.ViewModels
{
    public static class ApplicationUriUtility
    {
        private static readonly Logger Log = LogManager.GetLogger(typeof(ApplicationUriUtility).Name);

        public static Uri TryParseApplicationUri(String strUri)
        {
            Uri uri = null;

            try
            {
                // Only the prefix text is replaced; if the result is not a valid URI the error is
                // logged and null is returned instead of throwing.
                uri = new Uri(strUri.Replace("appbundle://", "pack://application:,,,"));
            }
            catch (UriFormatException e)
            {
                Log.Error("Could not parse application Uri {0}: {1}", strUri, e.Message);
            }

            return uri;
        }

        public static string ToStandardizedUriString( this Uri uri )
        {
            return uri.ToString().Replace("appbundle://", "pack://application:,,,");
        }

    }
}
