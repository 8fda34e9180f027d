using System;

namespace Sytato.DigitalLibrary.Resources.Places
{
    /// <summary>
    /// Encapsulates a map id and the maps resource.
    /// </summary>
    public sealed class MapIdWithResource
    {
        /// <summary>
        /// MapId
        /// </summary>
        public String MapId { get; set; }

        /// <summary>
        /// Maps Resource
        /// </summary>
        public MapsResource MapsResource { get; set; }
    }
}
