// Generic set of value converters (usually) for use in Framework code.
using System;
using System.Globalization;
using System.Windows;
using System.Resources;
using System.Windows.Data;

namespace Sytato.Utility.Windows.Converters
{
   /// <summary>
   /// Converts a thickness value (or in some cases a boxed double) using various pre-defined
   /// conversion rules.
   /// </summary>
   public class ThicknessConverter : System.Windows.Data.IMultiValueConverter
   {
      /// <summary>
      /// Convert
      /// </summary>
      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
      {
         // One value gives equal sides; two give left/right and top/bottom; four give left, top,
         // right, bottom. Any other count fails the check.
         if (values.Length == 1)
         {
            return new Thickness(CoerceDouble(values[0]));
         }

         if (values.Length == 2)
         {
            double
               left = CoerceDouble(values[0]),
               top = CoerceDouble(values[1]);

            return new Thickness(left, top, left, top);
         }

         Verify.IsTrue(values.Length == 4);
         return new Thickness(CoerceDouble(values[0]), CoerceDouble(values[1]), CoerceDouble(values[2]), CoerceDouble(values[3]));
      }

      /// <summary>
      /// Not currently supported.
      /// </summary>
      public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         throw new NotImplementedException();
      }

      private static double CoerceDouble(object obj)
      {
         // A Thickness is only accepted when all four sides are equal, so it reduces to one
         // number.
         if (obj is Thickness)
         {
            Thickness t = (Thickness)obj;
            Verify.IsTrue((t.Left == t.Top) && (t.Left == t.Right) && (t.Left == t.Bottom));
            return t.Left;
         }

         // Anything else must be a boxed double or the cast throws.
         return (double)obj;
      }
   }

   /// <summary>
   /// The Desired width converter is necessary to perform layout operations
   /// based on possibly multiple elements measurements; each component element
   /// pre-caches its own desired width and this converter uses the binding to
   /// arrange for this cached property to be up-to-date.
   /// </summary>
   public class DesiredWidthVisibilityConverter : System.Windows.Data.IMultiValueConverter
   {
      /// <summary>
      /// Convert
      /// </summary>
      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
      {
         // Values are the element and the width limit. Hides the element once its last measured
         // width reaches the limit.
         UIElement elem = (UIElement)values[0];
         double limit = (double)values[1];

         // A collapsed element measures as zero, so the cache keeps the width from when it was
         // last shown; without it the element would be shown again and toggle.
         if ((elem.Visibility != Visibility.Collapsed) && elem.IsMeasureValid)
            SetCachedDesiredWidth(elem, elem.DesiredSize.Width);

         double? cachedWidth = GetCachedDesiredWidth(elem);
         // With no measurement yet, the current visibility is left as it is.
         return cachedWidth == null
                   ? elem.Visibility
                   : cachedWidth >= limit ? Visibility.Collapsed : Visibility.Visible;
      }

      /// <summary>
      /// Not currently supported.
      /// </summary>
      public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         throw new NotImplementedException();
      }

      private static double? GetCachedDesiredWidth(UIElement elem)
      {
         return (double?)elem.GetValue(CachedDesiredWidthProperty);
      }

      private static void SetCachedDesiredWidth(UIElement elem, double? value)
      {
         elem.SetValue(CachedDesiredWidthProperty, value);
      }

      private static readonly DependencyProperty CachedDesiredWidthProperty =
         DependencyPropertyUtility.RegisterAttached<double?, UIElement>(typeof(DesiredWidthVisibilityConverter), "CachedDesiredWidth", null);
   }
}
