/*
 * Turns five bound scroll values (current offset, maximum offset, viewport size, left-to-right
 * flag and margin) into a fraction of the viewport that is clamped by the margin. The values are
 * unboxed directly, so wrong types throw.
 */
using System;
using System.Windows.Data;

namespace Sytato.Utility.Windows.Converters
{
    class ScrollOffsetRatioConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 5)
                throw new ArgumentException("There must be 5 values.", "values");

            double rtn;
            double currOffset = (double)values[0];
            double maxOffset = (double)values[1];
            double vieportSize = (double)values[2];
            bool isLeftToRight = (bool)values[3];
            double margin = (double)values[4];

            // When there is nothing to scroll or no viewport, the ratio is pinned to the start
            // side: 0 for left-to-right, 1 otherwise.
            if (maxOffset == 0 || vieportSize == 0)
            {
                rtn = isLeftToRight ? 0 : 1;
            }
            else if (isLeftToRight)
            {
                // Example: offset 30, viewport 200 and margin 20 give 0.15, which is 30 pixels;
                // that exceeds the margin, so the ratio is capped at 20/200 = 0.1.
                rtn = currOffset / vieportSize;
                rtn = rtn * vieportSize > margin ? margin / vieportSize : rtn;
            }
            else
            {
                // Right-to-left measures from the far end. Example: max 100, offset 50 and
                // viewport 200 give 0.75, which is 150 pixels, below 180, so it is raised to 0.9.
                rtn = 1 - ((maxOffset - currOffset) / vieportSize);
                rtn = rtn * vieportSize < vieportSize - margin ? (vieportSize - margin) / vieportSize : rtn;
            }

            return rtn;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
