/*
 * Request factory that refuses every request: both overloads end in NotSupportedException, so it
 * stands in wherever network access must be turned off.
 */
using System;
using System.Net;
namespace Sytato.Utility.Net
{
    public class DisabledHttpWebRequestFactory : IHttpWebRequestFactory
    {
        public HttpWebRequest CreateHttpWebRequest(Uri uri)
        {
            return DoCreateHttpWebRequest();
        }
        public HttpWebRequest CreateHttpWebRequest(Uri uri, HttpWebRequestSettings settings)
        {
            // The settings overload still rejects null settings first, so a null argument raises
            // ArgumentNullException rather than NotSupportedException.
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            return DoCreateHttpWebRequest();
        }
        private HttpWebRequest DoCreateHttpWebRequest()
        {
            throw new NotSupportedException();
        }
    }
}
