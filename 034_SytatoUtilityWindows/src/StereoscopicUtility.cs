/*
 * Crops the halves of a side-by-side stereo image and combines a left and a right image into a
 * colour anaglyph. CreateAnaglyph converts each image to Rgb24, ORs every pixel's channels with
 * that eye's colour, then ANDs the two results byte by byte into one bitmap. With a red left
 * colour and a cyan right colour, the result takes its red channel from the right image and its
 * green and blue channels from the left. This happens because a channel forced to 255 by the OR
 * passes the other image's value through the AND.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Sytato.Utility.Windows
{
    [ObjectiveCVisible]
    public static class StereoscopicUtility
    {
        public static BitmapSource GetLeftHalfImage(BitmapSource bitmap)
        {
            // Half width rounds down: for a 101-pixel-wide bitmap each half is 50 wide, and the
            // last column is in neither half.
            return GetCroppedImage(bitmap, 0, 0, bitmap.PixelWidth / 2, bitmap.PixelHeight);
        }

        public static BitmapSource GetRightHalfImage(BitmapSource bitmap)
        {
            Int32 nHalfWidth = bitmap.PixelWidth / 2;
            return GetCroppedImage(bitmap, nHalfWidth, 0, nHalfWidth, bitmap.PixelHeight);
        }

        public static BitmapSource GetCroppedImage(BitmapSource bitmap, Int32 nLeft, Int32 nTop, Int32 nWidth, Int32 nHeight)
        {
            if (bitmap == null)
                throw new ArgumentNullException("bitmap");

            // Clamps the rectangle into the bitmap: for a 100-wide bitmap, a left of 80 and a
            // width of 50 give a width of 20, and a negative left becomes 0.
            nLeft = Math.Max(0, Math.Min(nLeft, bitmap.PixelWidth));
            nTop = Math.Max(0, Math.Min(nTop, bitmap.PixelHeight));
            nWidth = Math.Max(0, Math.Min(nWidth, bitmap.PixelWidth - nLeft));
            nHeight = Math.Max(0, Math.Min(nHeight, bitmap.PixelHeight - nTop));

            // An empty rectangle returns the original bitmap, not an empty crop.
            if (nWidth == 0 || nHeight == 0)
                return bitmap;

            return new CroppedBitmap(bitmap, new Int32Rect(nLeft, nTop, nWidth, nHeight));
        }

        public static BitmapSource CreateAnaglyph(BitmapSource bitmapLeft, BitmapSource bitmapRight, Color leftEyeColor, Color rightEyeColor)
        {
            BitmapSource bitmapLeftColored = ApplyColorFilter(bitmapLeft, leftEyeColor);
            BitmapSource bitmapRightColored = ApplyColorFilter(bitmapRight, rightEyeColor);
            return MergeImages(bitmapLeftColored, bitmapRightColored);
        }

        private static BitmapSource MergeImages(BitmapSource bitmapFirst, BitmapSource bitmapSecond)
        {
            // Both images are read with the first image's stride and height and written with its
            // format and DPI, so the second is expected to match it in size and format.
            Int32 nWidth = bitmapFirst.PixelWidth;
            Int32 nHeight = bitmapFirst.PixelHeight;

            var nStride = BitmapSourceUtility.GetStride(bitmapFirst);
            var abyCombined = new Byte[nStride * nHeight];
            var abyFirstImage = new Byte[nStride * nHeight];
            var abySecondImage = new Byte[nStride * nHeight];

            bitmapFirst.CopyPixels(abyFirstImage, nStride, 0);
            bitmapSecond.CopyPixels(abySecondImage, nStride, 0);

            CombinePixels(abyCombined, abyFirstImage, abySecondImage);
            return BitmapSource.Create(nWidth, nHeight, bitmapFirst.DpiX, bitmapFirst.DpiY, bitmapFirst.Format, null, abyCombined, nStride);
        }

        private static BitmapSource ApplyColorFilter(BitmapSource bitmap, Color color)
        {
            // Three bytes per pixel in R, G, B order, which the step of 3 and the channel offsets
            // in ColorPixels depend on.
            var format = PixelFormats.Rgb24; //pixel format with no alpha channel

            Int32 nWidth = bitmap.PixelWidth;
            Int32 nHeight = bitmap.PixelHeight;

            var rgbBitmap = new FormatConvertedBitmap();
            rgbBitmap.BeginInit();
            rgbBitmap.Source = bitmap;
            rgbBitmap.DestinationFormat = format;
            rgbBitmap.EndInit();

            var nStride = BitmapSourceUtility.GetStride(rgbBitmap);
            var abyNewImage = new Byte[nStride * nHeight];
            var abyOldImage = new Byte[nStride * nHeight];

            rgbBitmap.CopyPixels(abyOldImage, nStride, 0);

            ColorPixels(abyNewImage, abyOldImage, color);
            return BitmapSource.Create(nWidth, nHeight, bitmap.DpiX, bitmap.DpiY, format, null, abyNewImage, nStride);
        }

        private static void ColorPixels(Byte[] abyNewImage, Byte[] abyOldImage, Color color)
        {
            var nArrayLength = abyOldImage.Length;
            for (var i = 0; i < nArrayLength; i += 3)
            {
                // A 255 channel in the eye colour forces that channel to 255; a 0 channel keeps
                // the source value.
                abyNewImage[i] = (Byte)(abyOldImage[i] | color.R);
                abyNewImage[i + 1] = (Byte)(abyOldImage[i + 1] | color.G);
                abyNewImage[i + 2] = (Byte)(abyOldImage[i + 2] | color.B);
            }
        }

        private static void CombinePixels(Byte[] abyCombined, Byte[] abyFirstImage, Byte[] abySecondImage)
        {
            var nArrayLength = abyFirstImage.Length;
            for (var i = 0; i < nArrayLength; i++)
                abyCombined[i] = (Byte)(abyFirstImage[i] & abySecondImage[i]);
        }
    }
}
