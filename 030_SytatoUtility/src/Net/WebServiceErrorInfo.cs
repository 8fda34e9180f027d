using System;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// Describes an error encountered during the execution of a given <see cref="WebServiceRequestBase"/>.
    /// </summary>
    public sealed class WebServiceErrorInfo
    {
        private readonly WebServiceErrorKind m_kind;
        private readonly Exception m_exception;
        private readonly WebServiceRequestBase m_request;

        /// <summary>
        /// Ties the failure kind and its exception to the request that produced them; all three are
        /// fixed once constructed.
        /// </summary>
        public WebServiceErrorInfo(WebServiceErrorKind kind, Exception exception, WebServiceRequestBase request)
        {
            m_kind = kind;
            m_exception = exception;
            m_request = request;
        }
    }
}
