using System;
using System.Net;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// The parts of a web service request that do not depend on its result type: the URI, method,
    /// headers, settings and content.
    /// </summary>
    public abstract class WebServiceRequestBase
    {
        protected WebServiceRequestBase(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            m_uri = uri;
            Method = "GET";
        }

        public Uri Uri
        {
            get { return m_uri; }
        }

        /// <summary>
        /// The HTTP method; GET unless set.
        /// </summary>
        public string Method { get; set; }

        /// <summary>
        /// Shared settings; may be null.
        /// </summary>
        public WebServiceRequestSettings Settings { get; set; }

        /// <summary>
        /// Headers of this request only; they win over the settings' default headers.
        /// </summary>
        public WebHeaderCollection AdditionalHeaders { get; set; }

        public string UserAgent { get; set; }

        public string Referer { get; set; }

        public string Accept { get; set; }

        /// <summary>
        /// The request body; null sends none.
        /// </summary>
        public WebServiceContent Content { get; set; }

        /// <summary>
        /// True to send the content in the compressed layout of <see cref="CompressedWebRequestUtility"/>.
        /// </summary>
        public bool IsContentCompressed { get; set; }

        private readonly Uri m_uri;
    }
}
