using System;
using System.Net;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// A request whose response of any status is returned with its content read into memory.
    /// </summary>
    public class WebServiceRequest : WebServiceRequestBase<WebServiceResponse>
    {
        public WebServiceRequest(Uri uri)
            : base(uri)
        {
        }

        protected override bool HandleResponseCore(WebServiceResponseHandlerInfo<WebServiceResponse> info)
        {
            byte[] content = info.WebResponse.ReadResponseAsBytes();
            info.MarkContentAsRead();
            info.Response = new WebServiceResponse
            {
                StatusCode = info.WebResponse.StatusCode,
                Content = WebServiceContent.Create(info.WebResponse.ContentType, content, content.Length),
            };
            return true;
        }
    }
}
