using System.Net;
using Sytato.Utility.Net;

namespace Lorvinix.Mobile.Accounts
{
    public static class AuthenticationLostUtility
    {
        /// <summary>
        /// A service that refuses the user's credentials (401) means the sign-in has lost its validity: the
        /// registered reauthentication service, if the user is signed in, asks the user to sign in again.
        /// </summary>
        public static void ValidateAuthentication(WebServiceException exception)
        {
            IUserReauthenticationService service = UserReauthenticationServiceProvider.Service;
            if (exception.ResponseStatusCode == HttpStatusCode.Unauthorized && service != null && service.IsSignedIn)
                service.Reauthenticate();
        }
    }
}
