/*
 * Endpoint behavior that only affects clients: it adds a message inspector, built with the stored
 * user-agent string, to the client runtime. Its binding-parameter, dispatch and validation members
 * are left empty, so nothing is changed on the service side.
 */
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
namespace Sytato.Utility.Net
{
    public sealed class UserAgentEndpointBehavior : IEndpointBehavior
    {
        public UserAgentEndpointBehavior(string userAgent)
        {
            m_userAgent = userAgent;
        }
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }
        /// <summary>
        /// A new inspector is added each time this runs, and each one carries the same string given
        /// to the constructor.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(new UserAgentClientMessageInspector(m_userAgent));
        }
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }
        public void Validate(ServiceEndpoint endpoint)
        {
        }
        private readonly string m_userAgent;
    }
}
