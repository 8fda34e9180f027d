/*
 * Maps equality to visibility for WPF bindings. With one bound value, the result is Visible when
 * the value equals the converter parameter. With a multi-binding, the result is Visible only when
 * each adjacent pair of values is equal. Any mismatch gives Hidden rather than Collapsed, so the
 * element keeps its layout space.
 */
using System;
using System.Windows.Data;

namespace Sytato.Utility.Windows.Converters
{
    class EqualsToVisibleOrHidden : IValueConverter, IMultiValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Equals(value, parameter) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Fewer than two values return UnsetValue, which leaves the binding to its fallback
            // instead of choosing a visibility.
            if (values.Length < 2)
                return System.Windows.DependencyProperty.UnsetValue;
            for (int i = 1; i < values.Length; ++i)
            {
                if (!Equals(values[i - 1], values[i]))
                    return System.Windows.Visibility.Hidden;
            }
            return System.Windows.Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
