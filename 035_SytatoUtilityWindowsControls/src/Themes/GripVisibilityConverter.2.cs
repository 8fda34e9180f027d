/*
 * Turns a bool into a grip's visibility, and converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Sytato.Utility.Windows.Controls.Themes {
sealed class GripVisibilityConverter : IValueConverter {
	public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture ) {
		var b = ( bool ) value;
		// False maps to Hidden rather than Collapsed, so a grip that is not shown keeps its space
		// in the layout.
		return b ? Visibility.Visible : Visibility.Hidden;
	}
	public object ConvertBack( object value, Type targetType, object parameter,
		System.Globalization.CultureInfo culture ) {
		return DependencyProperty.UnsetValue;
	}
}
}
