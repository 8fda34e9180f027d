using System;
using System.Windows;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Carries what the user did in a resource display when the library manager raises its action
    /// event. Every property is settable, so a handler sees whatever the raiser filled in.
    /// ScreenPoint is defined only for the content region, and the modifier-key flags may not
    /// reflect the keyboard outside content areas. Consumers should check Region before relying on
    /// either.
    /// </summary>
    [ObjectiveCVisible]
    public class ResourceDisplayActionEventArgs : EventArgs
    {
        /// <summary>
        /// The region of the resource display that caused the raising of the <see cref="IDigitalLibraryManager.ResourceDisplayAction"/> event.
        /// </summary>
        public ResourceDisplayRegion Region { get; set; }

        /// <summary>
        /// Indicates whether the event was caused by the click of a resource display link in the region specified in the <see cref="Region"/> property.
        /// </summary>
        public bool IsLink { get; set; }

        /// <summary>
        /// The action performed by the user on the resource display that caused the raising of the <see cref="IDigitalLibraryManager.ResourceDisplayAction"/> event.
        /// </summary>
        public ResourceDisplayAction Action { get; set; }

        /// <summary>
        /// The screen point in which the action was performed on the resource display.
        /// </summary>
        /// <remarks>
        /// This value is guaranteed to be returned only if the <see cref="Region"/> is set to the
        /// value <see cref="ResourceDisplayRegion.Content"/>. For any other region, the resulting
        /// value will be undefined.
        /// </remarks>
        public Point ScreenPoint { get; set; }

        /// <summary>
        /// Indicates whether the shift key on the keyboard was pressed during the action
        /// </summary>
        /// <remarks>
        /// IsShiftKeyPressed doesn't work for non-contents areas (like AppPanels), but it does for content areas like document text
        /// </remarks>
        public bool IsShiftKeyPressed { get; set; }

        /// <summary>
        /// Indicates whether the ctrl key on the keyboard was pressed during the action
        /// </summary>
        /// <remarks>
        /// IsCtrlKeyPressed doesn't work for non-contents areas (like AppPanels), but it does for content areas like document text
        /// </remarks>
        public bool IsCtrlKeyPressed { get; set; }

        /// <summary>
        /// Indicates whether the alt key on the keyboard was pressed during the action
        /// </summary>
        /// <remarks>
        /// IsAltKeyPressed doesn't work for non-contents areas (like AppPanels)
        /// </remarks>
        public bool IsAltKeyPressed { get; set; }
    }
}
