/*
 * Contract that builds a Uri from an endpoint name and a relative path.
 */
using System;

namespace Sytato.Utility
{
    public interface IServiceEndpointProvider
    {
        Uri GetUri(string endpointName, string relativePath);
    }
}
