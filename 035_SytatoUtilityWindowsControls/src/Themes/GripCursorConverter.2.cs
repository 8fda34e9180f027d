/*
 * Picks the diagonal resize cursor that matches a grip's resize direction, and opposite corners
 * share a cursor.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;

namespace Sytato.Utility.Windows.Controls.Themes {
sealed class GripCursorConverter : IValueConverter {
	public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture ) {
		var d = ( ResizeDirection ) value;
		switch ( d ) {
		case ResizeDirection.NorthEast:
		case ResizeDirection.SouthWest:
			return Cursors.SizeNESW;
		case ResizeDirection.NorthWest:
		case ResizeDirection.SouthEast:
			return Cursors.SizeNWSE;
		default:
			// None and any other direction yield UnsetValue, so the binding falls back instead of
			// setting a cursor.
			return DependencyProperty.UnsetValue;
		}
	}
	public object ConvertBack( object value, Type targetType, object parameter,
		System.Globalization.CultureInfo culture ) {
		return DependencyProperty.UnsetValue;
	}
}
}
