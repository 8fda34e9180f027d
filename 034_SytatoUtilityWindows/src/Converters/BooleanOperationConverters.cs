/*
 * Combines the values of a multi-binding into one boolean with logical AND or OR; entries equal to
 * DependencyProperty.UnsetValue count as false, and both ConvertBack methods return null.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Sytato.Utility.Windows.Converters
{
   sealed class BooleanAndConverter : IMultiValueConverter
   {
      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
      {
         // An empty values array gives true, since All holds when there is nothing to check; an
         // entry that is not a bool fails on the cast.
         return values.All(value => (value != DependencyProperty.UnsetValue) && (bool)value);
      }

      public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         return null;
      }
   }

   sealed class BooleanOrConverter : IMultiValueConverter
   {
      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
      {
         // An empty values array gives false.
         return values.Any(value => (value != DependencyProperty.UnsetValue) && (bool)value);
      }

      public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         return null;
      }
   }
}
