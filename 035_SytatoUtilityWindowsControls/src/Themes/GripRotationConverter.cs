using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;

namespace Sytato.Utility.Windows.Controls.Themes
{
	/// <summary>
	/// Rotates grip to appropriate angle for the rest of XAML to position correctly.
	/// </summary>
	/// <seealso cref="System.Windows.Data.IValueConverter" />
	internal sealed class GripRotationConverter : IValueConverter
	{
		// These are estimated at 16x16, so the middle of the grip is at 8,8.
		static readonly RotateTransform s_rotate0 = FreezableUtility.Frozen(new RotateTransform(0, 8, 8));
		/// <summary>
		/// One shared instance per angle is returned to every grip. Each rotation turns about the
		/// centre, so the grip turns in place.
		/// </summary>
		static readonly RotateTransform s_rotate90 = FreezableUtility.Frozen(new RotateTransform(90, 8, 8));
		static readonly RotateTransform s_rotate180 = FreezableUtility.Frozen(new RotateTransform(180, 8, 8));
		static readonly RotateTransform s_rotate270 = FreezableUtility.Frozen(new RotateTransform(270, 8, 8));

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			ResizeDirection direction = (ResizeDirection)value;

			// SouthEast takes the default with no rotation, so the unrotated artwork is the
			// SouthEast grip. Each step clockwise adds 90: SouthWest 90, NorthWest 180, NorthEast
			// 270.
			switch (direction) {
				case ResizeDirection.SouthWest:
					return s_rotate90;
				case ResizeDirection.NorthWest:
					return s_rotate180;
				case ResizeDirection.NorthEast:
					return s_rotate270;
				default:
					return s_rotate0;
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return DependencyProperty.UnsetValue;
		}
	}
}
