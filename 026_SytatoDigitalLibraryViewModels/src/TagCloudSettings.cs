/*
 * Carries the public fields that configure a tag cloud. Validate checks them in order and throws
 * ArgumentException at the first one out of range.
 */
using System;

namespace Sytato.DigitalLibrary.ViewModels
{
    [Sytato.Utility.ObjectiveCVisible]
    public class TagCloudSettings
    {
        public Int32 Width;
        public Int32 Height;
        public String FontFamily;
        public Double MinFontSize;
        public Double MaxFontSize;
        public Boolean IsFlatCloud;
        public TagCloudLayout Layout;
        public TagCloudQuality Quality;
        public ITagCloudMeasurer Measurer;
        public Int32 Padding;

        public void Validate()
        {
            if (Width <= 0)
                throw new ArgumentException("Width must be greater than zero.");

            if (Height <= 0)
                throw new ArgumentException("Height must be greater than zero.");

            if (String.IsNullOrEmpty(FontFamily))
                throw new ArgumentException("FontFamily must be specified.");

            // Zero or negative sizes are rejected, but equal minimum and maximum pass: 12 and 12
            // is accepted, while a minimum of 14 with a maximum of 12 fails the ordering check.
            if (MinFontSize <= 0)
                throw new ArgumentException("MinFontSize must be greater than zero.");

            if (MaxFontSize <= 0)
                throw new ArgumentException("MaxFontSize must be greater than zero.");

            if (MinFontSize > MaxFontSize)
                throw new ArgumentException("MinFontSize must be less than or equal to MaxFontSize.");

            // An enum field can hold any integer through a cast, so these checks reject values
            // outside Compact to Sparse and Low to VeryHigh, inclusive.
            if (Layout < TagCloudLayout.Compact || Layout > TagCloudLayout.Sparse)
                throw new ArgumentException("Layout is not a valid WordCloudLayout value.");

            if (Quality < TagCloudQuality.Low || Quality > TagCloudQuality.VeryHigh)
                throw new ArgumentException("Quality is not a valid WordCloudQuality value.");

            if (Measurer == null)
                throw new ArgumentException("Measurer must be provided.");

            // A padding of zero is accepted; only negative values throw.
            if (Padding < 0)
                throw new ArgumentException("Padding must be non-negative.");
        }
    }
}
