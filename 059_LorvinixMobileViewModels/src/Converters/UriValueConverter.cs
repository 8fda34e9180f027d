/*
 * Binding converter between a Uri and its absolute string form, in both directions, passing null
 * through unchanged.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Lorvinix.Mobile.ViewModels.Converters
{
	public sealed class UriValueConverter
		: MvxValueConverter<Uri, string>
	{
		public const string Name = "Uri";

		public UriValueConverter()
		{
		}

		protected override string Convert(Uri value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return null;

			if (targetType == typeof(string))
				return value.AbsoluteUri;

			// Any target type other than string is rejected.
			throw new InvalidOperationException();
		}

		protected override Uri ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return null;

			Uri result;
			// Relative strings are accepted too; a string that cannot be parsed, or a target other
			// than Uri, falls through to the throw.
			if (targetType == typeof(Uri) && Uri.TryCreate(value, UriKind.RelativeOrAbsolute, out result))
				return result;

			throw new InvalidOperationException();
		}
	}
}
