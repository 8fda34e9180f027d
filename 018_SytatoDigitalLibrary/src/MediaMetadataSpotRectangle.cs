/*
 * Scales a rectangular spot into a new shape and leaves this one unchanged. Left and width are
 * multiplied by the horizontal factor, and top and height by the vertical one. For example, (10,
 * 20, 30, 40) with factors 2 and 0.5 gives (20, 10, 60, 20).
 */
using System.Windows;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// A rectangular spot of a media item (its area as given).
    /// </summary>
    [ObjectiveCVisible]
    public sealed class MediaMetadataSpotRectangle : MediaMetadataSpotShape
    {
        public MediaMetadataSpotRectangle(Rect rect)
        {
            Rect = rect;
        }

        public Rect Rect { get; private set; }

        public override MediaMetadataSpotShape AdjustDimensions(double fHorizontalAdjust, double fVerticalAdjust)
        {
            return new MediaMetadataSpotRectangle(new Rect(Rect.Left * fHorizontalAdjust, Rect.Top * fVerticalAdjust, Rect.Width * fHorizontalAdjust, Rect.Height * fVerticalAdjust));
        }
    }
}
