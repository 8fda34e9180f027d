using System.Net;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// The status and content of a response to a <see cref="WebServiceRequest"/>.
    /// </summary>
    public sealed class WebServiceResponse
    {
        public HttpStatusCode StatusCode { get; set; }

        public WebServiceContent Content { get; set; }
    }
}
