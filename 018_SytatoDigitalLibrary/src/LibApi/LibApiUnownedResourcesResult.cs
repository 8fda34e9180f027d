/*
 * Carries the outcome of a LibApi resource-listing call: on success, read-only ResourceDto items;
 * on failure, a LibApiServiceError held by the base class.
 */
using System.Collections.Generic;

using Sytato.DigitalLibrary.LibApi.Models;
using Sytato.DigitalLibrary.LibApi.Service;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.LibApi
{
    public sealed class LibApiUnownedResourcesResult : LibApiServiceResult
    {
        public LibApiUnownedResourcesResult(IEnumerable<ResourceDto> resources)
            : base()
        {
            m_resources = resources.ToReadOnlyCollection();
        }

        /// <summary>
        /// On failure m_resources is never assigned, so Resources returns null.
        /// </summary>
        public LibApiUnownedResourcesResult(LibApiServiceError error)
            : base(error)
        {
        }
        
        public IReadOnlyCollection<ResourceDto> Resources => m_resources;
        
        readonly IReadOnlyCollection<ResourceDto> m_resources;
    }
}
