using Sytato.Utility.Net;

namespace Sytato.Utility.Json.Web
{
    /// <summary>
    /// Base of responses filled by <see cref="AutoWebServiceRequest{TResponse}"/>: the property
    /// named for the status is set, then <see cref="OnResponseHandledCore"/> runs.
    /// </summary>
    public abstract class AutoWebServiceResponse
    {
        /// <summary>
        /// Called after the properties are set; the content may still be unread.
        /// </summary>
        protected virtual void OnResponseHandledCore(WebServiceResponseHandlerInfo info)
        {
        }

        internal void OnResponseHandled(WebServiceResponseHandlerInfo info)
        {
            OnResponseHandledCore(info);
        }
    }
}
