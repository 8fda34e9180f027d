namespace Sytato.Utility.Json.Web
{
    /// <summary>
    /// A response from a service that authenticates its users: a 401 status, and the Set-Cookie and
    /// WWW-Authenticate headers.
    /// </summary>
    public abstract class LorvinixAuthenticationWebServiceResponse : AutoWebServiceResponse
    {
        public bool Unauthorized { get; set; }

        public string SetCookie { get; set; }

        public string WwwAuthenticate { get; set; }
    }
}
