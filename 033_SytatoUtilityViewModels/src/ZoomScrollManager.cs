using System;

namespace Sytato.Utility.ViewModels
{
    /// <summary>
    ///  Manager for zoom and scroll events.
    /// </summary>
    /// <remarks>
    ///  Requestor sends global zoom and scroll events
    ///  through the manager. The manager delegates these
    ///  events to all callbacks registered in the manager.
    /// </remarks>
    [ObjectiveCVisible]
    public sealed class ZoomScrollManager
    {
        /// <summary>
        /// Delegated when zoom in is requested 
        /// </summary>
        public event EventHandler ZoomInRequested = (sender, e) => { };
        /// <summary>
        /// Delegated when zoom out is requested
        /// </summary>
        public event EventHandler ZoomOutRequested = (sender, e) => { };

        /// <summary>
        ///  Method to signal zoom in requested event.
        /// </summary>
        public void ZoomIn() 
        {
            // Raised with a null sender; the empty default handlers keep the events non-null when
            // nobody subscribes.
            ZoomInRequested.Raise(null);
        }

        /// <summary>
        ///    Method to signal zoom out requested event.
        /// </summary>
        public void ZoomOut() 
        {
            ZoomOutRequested.Raise(null);
        }
    }
}
