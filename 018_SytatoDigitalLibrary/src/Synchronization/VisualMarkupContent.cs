using System;

namespace Sytato.DigitalLibrary.Synchronization
{
    /// <summary>
    /// Container object representing visual markup content items.
    /// </summary>
    public sealed class VisualMarkupContent : SyncItemContentBase<VisualMarkupContent>
    {
        private const string c_strDefaultVersion = "1980-01-01T00:00:00Z";

        public VisualMarkupContent()
        {
            // Every new item starts with this fixed default version string, so ResourceVersion is
            // never null unless a caller sets it so.
            ResourceVersion = c_strDefaultVersion;
        }

        /// <summary>
        /// Gets or sets the resource id of the bible for the visual markup item.
        /// </summary>
        public string ResourceId { get; set; }

        /// <summary>
        /// Gets or Sets the current resource version.
        /// </summary>
        public string ResourceVersion { get; set; }

        /// <summary>
        /// Gets or Sets the saved text range of the markup.
        /// </summary>
        public string SavedTextRange { get; set; }

        /// <summary>
        /// Gets or Sets the markup style name
        /// </summary>
        public string MarkupStyleName { get; set; }

        /// <summary>
        /// Gets or Sets the id of the import the markup came from, if any.
        /// </summary>
        public Guid? ImportId { get; set; }
    }
}
