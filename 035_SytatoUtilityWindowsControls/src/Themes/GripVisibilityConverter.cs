using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Sytato.Utility.Windows.Controls.Themes
{
	/// <summary>
	/// Determines if the grip is visible or hidden.
	/// </summary>
	/// <seealso cref="System.Windows.Data.IValueConverter" />
	internal sealed class GripVisibilityConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// Hidden keeps the grip's layout space, so nothing around it moves when it toggles.
			// The value must be a bool, and null throws.
			return (bool)value ? Visibility.Visible : Visibility.Hidden;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return DependencyProperty.UnsetValue;
		}
	}
}
