/*
 * Maps a resize direction to the alignment of a resize grip, giving a horizontal or a vertical
 * alignment according to the Orientation passed as the converter parameter.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls.Themes {
sealed class GripAlignmentConverter : IValueConverter {
	public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture ) {
		var o = ( Orientation ) parameter;
		var d = ( ResizeDirection ) value;
		switch ( o ) {
		case Orientation.Horizontal:
			// None shares SouthEast's and NorthEast's horizontal alignment; every other direction goes Left.
			if ( d == ResizeDirection.None || d == ResizeDirection.SouthEast || d == ResizeDirection.NorthEast ) {
				return HorizontalAlignment.Right;
			}
			else {
				return HorizontalAlignment.Left;
			}
		case Orientation.Vertical:
			// None sits at the Top together with NorthWest and NorthEast, and any other direction
			// goes to the Bottom; NorthEast thus gives Right and Top, a top-right grip.
			if ( d == ResizeDirection.None || d == ResizeDirection.NorthWest || d == ResizeDirection.NorthEast ) {
				return VerticalAlignment.Top;
			}
			else {
				return VerticalAlignment.Bottom;
			}
		default:
			// A parameter that is neither Horizontal nor Vertical yields UnsetValue, which makes
			// the binding use its fallback value.
			return DependencyProperty.UnsetValue;
		}
	}
	public object ConvertBack( object value, Type targetType, object parameter,
		System.Globalization.CultureInfo culture ) {
		// Conversion is one-way only.
		return DependencyProperty.UnsetValue;
	}
}
}
