/*
 * Web service request whose response handler keeps the raw HttpWebResponse as its result,
 * detaching it from the handler info and returning true.
 */
using System;
using System.Net;
namespace Sytato.Utility.Net
{
    public class SystemWebServiceRequest : WebServiceRequestBase<HttpWebResponse>
    {
        public SystemWebServiceRequest(Uri uri)
            :
            base(uri)
        {
            // do nothing
        }
        protected override bool HandleResponseCore(WebServiceResponseHandlerInfo<HttpWebResponse> info)
        {
            info.Response = info.DetachWebResponse();
            return true;
        }
    }
}
