/*
 * A WCF client message inspector that writes a fixed User-Agent into the HTTP request property of
 * each outgoing message before it is sent.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// Sets the User-Agent header of every outgoing HTTP message of a WCF client.
    /// </summary>
    internal sealed class UserAgentClientMessageInspector : IClientMessageInspector
    {
        public UserAgentClientMessageInspector(string userAgent)
        {
            m_userAgent = userAgent;
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            object value;
            HttpRequestMessageProperty property;
            // An existing HTTP property is reused so headers already placed on it stay; otherwise
            // a new one is attached, and in both cases any earlier User-Agent is overwritten.
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out value))
            {
                property = (HttpRequestMessageProperty) value;
            }
            else
            {
                property = new HttpRequestMessageProperty();
                request.Properties.Add(HttpRequestMessageProperty.Name, property);
            }
            property.Headers["User-Agent"] = m_userAgent;
            // No correlation state is needed, since replies are left untouched.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        private readonly string m_userAgent;
    }
}
