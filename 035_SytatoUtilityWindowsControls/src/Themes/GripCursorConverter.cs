/*
 * Picks the diagonal resize cursor for a grip from its ResizeDirection. Opposite corners on the
 * same diagonal share a cursor.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Globalization;

namespace Sytato.Utility.Windows.Controls.Themes
{
	/// <summary>
	/// Sets cursor to northeast or northwest size based off of northeast/southwest or northwest/southeast
	/// </summary>
	/// <seealso cref="System.Windows.Data.IValueConverter" />
	internal sealed class GripCursorConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// A direct cast: a null value or one of another type throws.
			ResizeDirection direction = (ResizeDirection)value;

			// NorthEast and SouthWest share SizeNESW, and NorthWest and SouthEast share SizeNWSE.
			// Any other direction yields UnsetValue, which makes the binding use its fallback.
			switch (direction) {
				case ResizeDirection.NorthEast:
				case ResizeDirection.SouthWest:
					return Cursors.SizeNESW;
				case ResizeDirection.NorthWest:
				case ResizeDirection.SouthEast:
					return Cursors.SizeNWSE;
				default:
					return DependencyProperty.UnsetValue;
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return DependencyProperty.UnsetValue;
		}
	}
}
