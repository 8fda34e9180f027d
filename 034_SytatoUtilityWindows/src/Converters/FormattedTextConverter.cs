using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Sytato.Globalization;

namespace Sytato.Utility.Windows.Converters
{
	/// <summary>
	/// FormattedTextConverter is a converter that runs the given value through
	/// Culture.Current.Format, which can perform basic text substitution, as
	/// well as, if necessary, CLDR-derived plurality substitution.
	/// <para>
	/// The convertParam of the converter should either contain a zero-argument
	/// format (send to Culture.Current.Format with no arguments), or a single
	/// "{0}" reference, indicating where to place the value in the format. If
	/// convertParam is null, it is treated as an empty string format.
	/// </para>
	/// </summary>
	internal sealed class FormattedTextConverter : IValueConverter, IMultiValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string strFormat = parameter as string;
			// A null or non-string parameter becomes an empty format. The value is passed as the
			// single format argument.
			return Culture.Current.Format(strFormat ?? "", value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// UnsetValue tells the binding that no value flows back to the source.
			return DependencyProperty.UnsetValue;
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			string strFormat = parameter as string;
			// The values array is the argument list, so {0}, {1} map to the bindings in order.
			return Culture.Current.Format(strFormat ?? "", values);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// Null signals that no conversion back is available.
			return null;
		}
	}
}
