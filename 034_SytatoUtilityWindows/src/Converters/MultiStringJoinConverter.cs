using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Sytato.Utility.Windows.Converters
{
	/// <summary>
	/// This concatenates all non-empty strings separated by a string.
	/// </summary>
	internal class MultiStringJoinConverter : IMultiValueConverter
	{
		/// <summary>
		/// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
		/// </summary>
		/// <returns>
		/// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty" />.<see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding" />.<see cref="F:System.Windows.Data.Binding.DoNothing" /> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> or the default value.
		/// </returns>
		/// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding" /> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the source binding has no value to provide for conversion.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Every value must be a string or null; an UnsetValue or other type makes Cast throw.
			// Null and empty strings are dropped, so "a", "", "b" with ", " gives "a, b".
			return StringUtility.Join(values.Cast<string>().Where(str => !string.IsNullOrEmpty(str)), parameter as string);
		}

		/// <summary>
		/// Converts a binding target value to the source binding values.
		/// </summary>
		/// <returns>
		/// An array of values that have been converted from the target value back to the source values.
		/// </returns>
		/// <param name="value">The value that the binding target produces.</param>
		/// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// Splitting drops empty pieces, so the array can be shorter than targetTypes when a
			// joined part was itself empty or contained the separator.
			return ((string)value).Split(new[] { (string)parameter }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
