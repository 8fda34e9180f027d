using System;
using System.Linq;
using System.Net;
using Sytato.Utility.Net;

namespace Sytato.Utility.Json.Web
{
    /// <summary>
    /// A request whose response is returned as is when its status is accepted (any 2xx status
    /// unless set); read it with <see cref="JsonHttpWebResponseUtility.GetJsonAs{T}"/>.
    /// </summary>
    public class JsonWebServiceRequest : WebServiceRequestBase<HttpWebResponse>
    {
        public JsonWebServiceRequest(Uri uri)
            : base(uri)
        {
        }

        public JsonWebServiceRequest WithAcceptedStatusCodes(params HttpStatusCode[] statusCodes)
        {
            m_acceptedStatusCodes = statusCodes;
            return this;
        }

        protected override bool HandleResponseCore(WebServiceResponseHandlerInfo<HttpWebResponse> info)
        {
            HttpStatusCode statusCode = info.WebResponse.StatusCode;
            if (m_acceptedStatusCodes != null ? !m_acceptedStatusCodes.Contains(statusCode) : (int) statusCode / 100 != 2)
                return false;

            info.Response = info.DetachWebResponse();
            return true;
        }

        private HttpStatusCode[] m_acceptedStatusCodes;
    }
}
