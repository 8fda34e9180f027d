using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Defines properties used by <see cref="ResourceDisplay.NavigateToItem(DataTypeReference, ResourceDisplayNavigationSettings)"/>.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class ResourceDisplayNavigationSettings
    {
        /// <summary>
        /// Initializes a new <see cref="ResourceDisplayNavigationSettings"/>.
        /// </summary>
        public ResourceDisplayNavigationSettings()
        {
            // Navigation is recorded in history by default; the other settings start at their type
            // defaults.
            m_addToHistory = true;
        }

        /// <summary>
        /// Gets or sets the <see cref="ScrollBehavior"/>.
        /// </summary>
        public ResourceDisplayNavigationScrollBehavior ScrollBehavior { get; set; }
        /// <summary>
        /// Gets or sets the <see cref="PopupPosition"/>.
        /// </summary>
        public string PopupPosition {get; set;}
        /// <summary>
        /// Gets or sets HideVisualCue.
        /// </summary>
        public bool HideVisualCue { get; set; }

        /// <summary>
        /// Gets or sets whether the navigation should be added to the resource display's history.  Defaults to <c>true</c>.
        /// </summary>
        public bool AddToHistory
        {
            get { return m_addToHistory; }
            set { m_addToHistory = value; }
        }
        private bool m_addToHistory;

        /// <summary>
        /// Copies this <see cref="ResourceDisplayNavigationSettings"/>.
        /// </summary>
        /// <returns>A copy of this <see cref="ResourceDisplayNavigationSettings"/>.</returns>
        public ResourceDisplayNavigationSettings Clone()
        {
            // A shallow copy; all properties are values or immutable strings, so the copy shares
            // no mutable state.
            return new ResourceDisplayNavigationSettings
                   {
                       ScrollBehavior = ScrollBehavior,
                       PopupPosition = PopupPosition,
                       HideVisualCue = HideVisualCue,
                       AddToHistory = AddToHistory
                   };
        }
    }
}
