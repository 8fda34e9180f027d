/*
 * Holds two one-way binding converters. The first turns a TimelineEventControl into a width by
 * dividing its event's duration by its days per pixel; the second turns a Brush into a Color by
 * parsing the brush's string form. Both throw NotSupportedException on ConvertBack.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
	public class TECToWidthConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var control = value as TimelineEventControl;

			// Example: a 30-day duration at 0.5 days per pixel gives 60; a negative result is
			// floored to 0.
			return Math.Max(0.0, control.Event.EventDuration / control.DaysPerPixel);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}


	public class BrushToColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var br = value as Brush;
			return ColorConverter.ConvertFromString(br.ToString());
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

}
