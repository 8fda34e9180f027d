using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Sytato.Utility.Windows
{
    public static class RenderTargetBitmapUtility
    {
        /// <summary>
        /// Creates a 32-bit RenderTargetBitmap suitable for rendering to. This
        /// is required for setting things such as transparency and soft edges.
        /// </summary>
        public static RenderTargetBitmap Create(int pixelWidth, int pixelHeight)
        {
            // 96 dpi makes one device-independent unit equal one pixel.
            return Create(pixelWidth, pixelHeight, 96, PixelFormats.Pbgra32);
        }

        /// <summary>
        /// Creates a 32-bit RenderTargetBitmap suitable for rendering to. This
        /// is required for setting things such as transparency and soft edges.
        /// </summary>
        public static RenderTargetBitmap Create(double pixelWidth, double pixelHeight)
        {
            // Rounds to the nearest pixel instead of truncating: 99.6 becomes 100, not 99.
            return Create((int)(pixelWidth + 0.5), (int)(pixelHeight + 0.5));
        }

        public static RenderTargetBitmap Create(int pixelWidth, int pixelHeight, double dpi, PixelFormat pixelFormat)
        {
            return new RenderTargetBitmap(pixelWidth, pixelHeight, dpi, dpi, pixelFormat);
        }
    }
}
