using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Sytato.Globalization;

namespace Sytato.Utility.Windows.Converters
{
	/// <summary>
	/// Null collapses, any other value shows.
	/// </summary>
	internal sealed class NullableToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value == null ? Visibility.Collapsed : Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Null shows, any other value collapses.
	/// </summary>
	internal sealed class NullableToInverseVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value == null ? Visibility.Visible : Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Null or an empty collection collapses; a collection with items shows.
	/// </summary>
	internal sealed class NullOrEmptyCollectionToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var enumerable = value as IEnumerable;
			return enumerable == null || !enumerable.Cast<object>().Any() ? Visibility.Collapsed : Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Multiplies the bound scales into a zoom in percentage points (ElementUtility.ScaleToZoom): 1.5 gives 150.
	/// </summary>
	internal sealed class ScaleToZoomConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values.Any(value => !(value is double)))
				return DependencyProperty.UnsetValue;
			return values.Aggregate(100.0, (zoom, value) => zoom * (double) value);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Visible when every bound Visibility is Visible, else Collapsed.
	/// </summary>
	internal sealed class VisibilityAndConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			return values.All(value => value is Visibility && (Visibility) value == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Visible when any bound Visibility is Visible, else Collapsed.
	/// </summary>
	internal sealed class VisibilityOrConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			return values.Any(value => value is Visibility && (Visibility) value == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// True when the value is greater than the parameter (converted to the value's type, so a XAML string works).
	/// </summary>
	internal class GreaterThanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var comparable = value as IComparable;
			if (comparable == null || parameter == null)
				return DependencyProperty.UnsetValue;
			return Accept(comparable.CompareTo(System.Convert.ChangeType(parameter, value.GetType(), culture)));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}

		protected virtual bool Accept(int comparison)
		{
			return comparison > 0;
		}
	}

	/// <summary>
	/// True when the value is greater than or equal to the parameter.
	/// </summary>
	internal sealed class GreaterThanOrEqualConverter : GreaterThanConverter
	{
		protected override bool Accept(int comparison)
		{
			return comparison >= 0;
		}
	}

	/// <summary>
	/// True when the value equals the parameter (compared as text when their types differ, as XAML parameters are
	/// strings).
	/// </summary>
	internal sealed class EqualsConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (object.Equals(value, parameter))
				return true;
			return value != null && parameter != null && string.Equals(System.Convert.ToString(value, culture), System.Convert.ToString(parameter, culture));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Combines the bound enumerables into one ObservableCollection, in order; null and unset values are skipped.
	/// </summary>
	internal sealed class CompositeCollectionConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			return new ObservableCollection<object>(values.OfType<IEnumerable>().Where(value => !(value is string)).SelectMany(value => value.Cast<object>()));
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Renders [binding 0] a DateTime, and [binding 1] true for the time alone, as text in the current culture: the
	/// time for today's dates or when asked, else the short date and time. ConvertFromUtc turns a UTC value into
	/// local time first.
	/// </summary>
	internal sealed class DateTimeToFriendlyTextConverter : IMultiValueConverter
	{
		public bool ConvertFromUtc { get; set; }

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values.Length == 0 || !(values[0] is DateTime))
				return DependencyProperty.UnsetValue;
			var dateTime = (DateTime) values[0];
			if (ConvertFromUtc)
				dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc).ToLocalTime();
			bool timeOnly = values.Length > 1 && values[1] is bool && (bool) values[1];
			var format = Culture.Current.FormatCultureInfo;
			return timeOnly || dateTime.Date == DateTime.Today ? dateTime.ToString("t", format) : dateTime.ToString("g", format);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Formats a collection's count with one of three formats separated by '|' in the parameter: zero items, one
	/// item, more than one item ({0} is the count).
	/// </summary>
	internal sealed class CountToFriendlyTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var formats = (parameter as string ?? "").Split('|');
			if (formats.Length != 3)
				return DependencyProperty.UnsetValue;
			var collection = value as IEnumerable;
			int count = collection == null ? 0 : collection.Cast<object>().Count();
			return string.Format(culture, formats[Math.Min(count, 2)], count);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
