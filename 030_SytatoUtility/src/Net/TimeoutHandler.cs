using System;
using System.Net.Http;

namespace Sytato.Utility.Net
{
    internal sealed class TimeoutHandler : DelegatingHandler
    {
        public static void SetTimeout(HttpRequestMessage request, TimeSpan? timeout)
        {
            if (request == null) throw new ArgumentNullException("request");
            // Storing null clears any earlier timeout for this request, since the key is always
            // written.
            request.Properties["WebServiceRequestBaseTimeout"] = timeout;
        }
    }
}
