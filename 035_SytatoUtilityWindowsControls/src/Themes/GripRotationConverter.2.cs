/*
 * Gives the angle in degrees that turns a grip from its SouthEast position to the corner of its
 * resize direction.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Sytato.Utility.Windows.Controls.Themes {
sealed class GripRotationConverter : IValueConverter {
	public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture ) {
		var d = ( ResizeDirection ) value;
		switch ( d ) {
		case ResizeDirection.SouthWest:
			// Each step of 90 moves one corner clockwise: SouthEast 0, SouthWest 90, NorthWest 180
			// and NorthEast 270.
			return 90;
		case ResizeDirection.NorthWest:
			return 180;
		case ResizeDirection.NorthEast:
			return 270;
		default:
			// SouthEast, None and any other direction get no rotation.
			return 0;
		}
	}
	public object ConvertBack( object value, Type targetType, object parameter,
		System.Globalization.CultureInfo culture ) {
		return DependencyProperty.UnsetValue;
	}
}
}
