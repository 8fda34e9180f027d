/*
 * Holds a media item's spots with the size their shapes were authored for, and returns them
 * rescaled to a caller's display size by building new spots, leaving the stored ones unchanged.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public sealed class MediaMetadataMapSpots
    {
        private readonly Size m_size;
        private readonly ReadOnlyCollection<MediaMetadataSpot> m_collSpots;

        public ReadOnlyCollection<MediaMetadataSpot> GetSpots(Size size)
        {
            // A non-positive size on either side, or an unchanged size, returns the stored
            // collection itself.
            if (size.Width <= 0 || size.Height <= 0 || m_size.Width <= 0 || m_size.Height <= 0 || m_size == size)
                return m_collSpots;

            // Width and height scale separately: spots authored at 200x100 and shown at 400x50 get
            // factors 2 and 0.5.
            var fWidthAdjust = size.Width / m_size.Width;
            var fHeightAdjust = size.Height / m_size.Height;
            return m_collSpots.Select(spot => new MediaMetadataSpot(spot.Action, spot.Shape.AdjustDimensions(fWidthAdjust, fHeightAdjust), spot.RichTextContent)).ToReadOnlyCollection();
        }

        public MediaMetadataMapSpots(Size size, ReadOnlyCollection<MediaMetadataSpot> spots)
        {
            m_size = size;
            m_collSpots = spots;
        }

        public Size Size { get { return m_size; } }

        public ReadOnlyCollection<MediaMetadataSpot> Spots { get { return m_collSpots; } }
    }
}
