using System;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Contains information about a resource being hidden so that it is not returned when calling <see cref="DigitalLibraryResourceManager.GetResources()"/>.
    /// </summary>
    public sealed class ResourceManagerResourceHiddenEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are fixed at construction, so handlers all see the same data.
        /// </summary>
        private readonly string m_strResourceId;
        private readonly bool m_bHidden;

        /// <summary>
        /// Gets the ResourceId of the resource that changed.
        /// </summary>
        public string ResourceId
        {
            get { return m_strResourceId; }
        }
        /// <summary>
        /// Gets whether the resource is now hidden (<c>true</c>) or not hidden (<c>false</c>).
        /// </summary>
        public bool IsHidden
        {
            get { return m_bHidden; }
        }

        /// <summary>
        /// Initializes a new <see cref="ResourceManagerResourceHiddenEventArgs"/>.
        /// </summary>
        internal ResourceManagerResourceHiddenEventArgs(string strResourceId, bool bHidden)
        {
            m_strResourceId = strResourceId;
            m_bHidden = bHidden;
        }
    }
}
