using System.Net;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// The response received for a web service request, handed to the code that turns it into a
    /// result.
    /// </summary>
    public class WebServiceResponseHandlerInfo
    {
        internal WebServiceResponseHandlerInfo(HttpWebResponse webResponse)
        {
            m_webResponse = webResponse;
        }

        /// <summary>
        /// The response; its content stream can be read once.
        /// </summary>
        public HttpWebResponse WebResponse
        {
            get { return m_webResponse; }
        }

        /// <summary>
        /// True once a handler has consumed the response content.
        /// </summary>
        public bool IsContentRead { get; private set; }

        public void MarkContentAsRead()
        {
            IsContentRead = true;
        }

        /// <summary>
        /// Hands the response to the caller, who then closes it.
        /// </summary>
        public HttpWebResponse DetachWebResponse()
        {
            HttpWebResponse webResponse = m_webResponse;
            m_isDetached = true;
            return webResponse;
        }

        /// <summary>
        /// Closes the response unless it was detached.
        /// </summary>
        internal void Close()
        {
            if (!m_isDetached)
                m_webResponse.Close();
        }

        private readonly HttpWebResponse m_webResponse;
        private bool m_isDetached;
    }

    /// <summary>
    /// The response of a request, and the result the handler makes from it.
    /// </summary>
    public class WebServiceResponseHandlerInfo<TResponse> : WebServiceResponseHandlerInfo
    {
        internal WebServiceResponseHandlerInfo(HttpWebResponse webResponse)
            : base(webResponse)
        {
        }

        public TResponse Response { get; set; }
    }
}
