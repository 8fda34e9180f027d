/*
 * Resizes a StreamGeometry to a target width and height without scaling it. Only points past the
 * middle of its bounds are shifted: points in the right half move right and points in the bottom
 * half move down, so the left and top parts keep their shape. The geometry's invariant-culture
 * text form is rewritten one X,Y pair at a time and then parsed again.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Sytato.Utility.Invariant;

namespace Sytato.Utility.Windows.Converters
{
   internal class SliceConverter : IMultiValueConverter
   {
      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
      {
         StreamGeometry geom = (StreamGeometry)values[0];
         // A missing or non-double width or height counts as 0.
         double width = values[1] as double? ?? 0;
         double height = values[2] as double? ?? 0;

         double geomWidth = geom.Bounds.Width;
         double geomHeight = geom.Bounds.Height;
         // Example: bounds 20 by 10 with a target of 50 by 10 give a shift of 30 across and 0
         // down. With the X boundary at 10, the point 15,4 becomes 45,4 and the point 5,4 stays
         // where it is.
         double fHorizontalTranslation = width - geomWidth;
         double fVerticalTranslation = height - geomHeight;

         double fXBoundary = geomWidth / 2;
         double fYBoundary = geomHeight / 2;

         string strGeometry = geom.ToString(CultureInfo.InvariantCulture);
         strGeometry = Regex.Replace(strGeometry, @"(?'X'[\d.]+),(?'Y'[\d+.]+)",
            (Match m) =>
            {
               double X = InvariantConvert.ParseDouble(m.Groups["X"].Value);
               double Y = InvariantConvert.ParseDouble(m.Groups["Y"].Value);

               // Only adjust points that are in the translation zone
               if (X > fXBoundary)
                  X += fHorizontalTranslation;

               if (Y > fYBoundary)
                  Y += fVerticalTranslation;

               return StringUtility.FormatInvariant("{0},{1}", X, Y);
            });

         // Freezing makes the new geometry immutable and usable from other threads.
         return Geometry.Parse(strGeometry).GetAsFrozen();
      }

      public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         throw new NotImplementedException();
      }
   }
}
