using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Lorvinix.Mobile.ViewModels.Converters
{
	/// <summary>
	/// Converts to false if the value is null and true if the value is not null.
	/// </summary>
	public sealed class IsNotNullValueConverter
		: IMvxValueConverter
	{
		public const string Name = "IsNotNull";

		public IsNotNullValueConverter()
		{
		}

		/// <summary>
		/// Returns a boxed bool, so a null value gives false and any other value gives true.
		/// Conversion back is not supported.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value != null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Reports no value to the binding engine, so a two-way binding leaves the source
			// property unchanged.
			return MvxBindingConstant.UnsetValue;
		}
	}
}
