/*
 * Keeps a circular spot as its bounding rectangle and builds a rescaled spot when display
 * dimensions change.
 */
using System.Windows;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public sealed class MediaMetadataSpotCircle : MediaMetadataSpotShape
    {
        /// <summary>
        /// Converts center and radius to a bounding box, e.g. center (10, 20) with radius 5 gives a
        /// Rect at (5, 15) sized 10 by 10.
        /// </summary>
        public MediaMetadataSpotCircle(double fCenterX, double fCenterY, double fRadius) : this(new Rect(fCenterX - fRadius, fCenterY - fRadius, fRadius * 2, fRadius * 2))
        {
        }

        public Rect Rect { get; private set; }

        /// <summary>
        /// Returns a new spot rather than changing this one; unequal factors turn the square box
        /// into a rectangle.
        /// </summary>
        public override MediaMetadataSpotShape AdjustDimensions(double fHorizontalAdjust, double fVerticalAdjust)
        {
            return new MediaMetadataSpotCircle(new Rect(Rect.Left * fHorizontalAdjust, Rect.Top * fVerticalAdjust, Rect.Width * fHorizontalAdjust, Rect.Height * fVerticalAdjust));
        }

        private MediaMetadataSpotCircle(Rect rect)
        {
            Rect = rect;
        }
    }
}
