/*
 * Scales a Size in place, keeping its aspect ratio, so that it fits inside a maximum or covers a
 * minimum.
 */
using System.Windows;

namespace Sytato.Utility.Windows
{
	public static class SizeUtility
	{
        public static void ScaleUniformToFit(ref Size sizeToScale, Size sizeMaximum)
        {
            // Example: 200x100 into 100x100 becomes 100x50 here, and the height step is then
            // skipped.
            if (sizeToScale.Width > sizeMaximum.Width)
            {
                sizeToScale.Height *= (sizeMaximum.Width / sizeToScale.Width);
                sizeToScale.Width = sizeMaximum.Width;
            }

            if (sizeToScale.Height > sizeMaximum.Height)
            {
                sizeToScale.Width *= (sizeMaximum.Height / sizeToScale.Height);
                sizeToScale.Height = sizeMaximum.Height;
            }
        }

        public static void ScaleUniformToFill(ref Size sizeToScale, Size sizeMinimum)
        {
            // Example: 50x20 with a minimum of 100x100 becomes 100x40, then 250x100, so one side
            // may exceed the minimum.
            if (sizeToScale.Width < sizeMinimum.Width)
            {
                // A zero width skips the ratio, avoiding a division by zero; only the width is
                // set.
                if (sizeToScale.Width != 0)
                    sizeToScale.Height *= (sizeMinimum.Width / sizeToScale.Width);
                sizeToScale.Width = sizeMinimum.Width;
            }

            if (sizeToScale.Height < sizeMinimum.Height)
            {
                if (sizeToScale.Height != 0)
                    sizeToScale.Width *= (sizeMinimum.Height / sizeToScale.Height);
                sizeToScale.Height = sizeMinimum.Height;
            }
        }
    }
}
