/*
 * Compares a bound value with the converter parameter, or the first of two multi-binding values
 * with the second, and reports the sign as -1, 0 or 1. A first value that is not IComparable gives
 * UnsetValue, and ConvertBack returns null in both forms.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Sytato.Utility.Windows.Converters
{
   internal class CompareConverter : IValueConverter, IMultiValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         var icomp = value as IComparable;
         if (icomp == null)
            return DependencyProperty.UnsetValue;

         // The parameter is converted to the value's type; XAML parameters often arrive
         // as strings.
         if (parameter != null && parameter.GetType() != value.GetType() && parameter is IConvertible)
            parameter = System.Convert.ChangeType(parameter, value.GetType(), CultureInfo.InvariantCulture);
         int r = icomp.CompareTo(parameter);
         // CompareTo may return any integer, so the sign is folded to -1, 0 or 1; a raw result of
         // 7 becomes 1, and -3 becomes -1.
         if (r < 0)
            r = -1;
         else if (r > 0)
            r = 1;
         return r;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         return null;
      }

      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
      {
         // Any count other than two gives UnsetValue.
         if (values.Length != 2)
            return DependencyProperty.UnsetValue;

         var icomp = values[0] as IComparable;
         if (icomp == null)
            return DependencyProperty.UnsetValue;

         // The second value is passed as it is, without the parameter type conversion done in the
         // single-value path.
         int r = icomp.CompareTo(values[1]);
         if (r < 0)
            r = -1;
         else if (r > 0)
            r = 1;
         return r;
      }

      public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         return null;
      }
   }
}
