using Sytato.DigitalLibrary;
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// End point provider that takes the configured endpoints and uses them to provide a uri,
    /// for instantiating a service client.
    /// </summary>
    public sealed class ServiceEndpointProvider : IServiceEndpointProvider
    {
        /// <summary>
        /// Given an endpoint name and a relative path, provides a uri.
        /// </summary>
        ///@param endpointName The endpoint name to be used in a client constructor.
        /// @param relativePath The relative path/path to be appended to the endpoint's root url.
        /// @return Returns the Uri to be used for a client.
        public Uri GetUri(string endpointName, string relativePath)
        {
            // Resolution is delegated to the shared configuration utility, so this provider keeps
            // no state of its own and adds no caching or validation.
            return ServiceEndpointUtility.GetConfigurationUri(endpointName, relativePath);
        }
    }
}
