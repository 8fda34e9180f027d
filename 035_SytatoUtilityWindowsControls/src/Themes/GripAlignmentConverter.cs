/*
 * Turns a ResizeDirection into the alignment that places a grip at a corner. The binding's
 * ConverterParameter picks the axis: Horizontal yields a HorizontalAlignment, and Vertical yields
 * a VerticalAlignment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace Sytato.Utility.Windows.Controls.Themes
{

	/// <summary>
	/// Provides the resizing functionality for the borders of controls based on the ResizeDirection and Orientation parameters.
	/// </summary>
	/// <seealso cref="System.Windows.Data.IValueConverter" />
	internal sealed class GripAlignmentConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// These are direct casts, so a parameter that is not an Orientation, or a value that
			// is not a ResizeDirection, throws.
			Orientation orientation = (Orientation)parameter;
			ResizeDirection direction = (ResizeDirection)value;

			// For example, SouthEast gives Right on Horizontal and Bottom on Vertical. Any
			// direction that is not on the east side falls back to Left.
			switch (orientation) {
				case Orientation.Horizontal:
					if (direction == ResizeDirection.NorthEast || direction == ResizeDirection.SouthEast) {
						return HorizontalAlignment.Right;
					}
					return HorizontalAlignment.Left;
				case Orientation.Vertical:
					if (direction == ResizeDirection.NorthEast || direction == ResizeDirection.NorthWest) {
						return VerticalAlignment.Top;
					}
					return VerticalAlignment.Bottom;
				default:
					// Only an Orientation value outside the two defined members reaches this
					// branch.
					return DependencyProperty.UnsetValue;
			}
		}
		/// <summary>
		/// The conversion is one-way; converting back always yields UnsetValue.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return DependencyProperty.UnsetValue;
		}
	}
}
