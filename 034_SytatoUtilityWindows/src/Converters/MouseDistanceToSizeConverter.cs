using System;
using System.Globalization;
using Sytato.Utility.Invariant;
using IValueConverter = System.Windows.Data.IValueConverter;

namespace Sytato.Utility.Windows.Converters
{
	/// <summary>
	/// Converts mouse distance into a size.
	/// </summary>
	/// <remarks>
	/// <para>
	/// You must pass the following values as the parameter.
	/// </para>
	/// <para>
	/// <c>&lt;MaxValue&gt;|&lt;CurrentScale&gt;|&lt;MinValue&gt;</c>
	/// </para>
	/// <list type="bullet">
	/// <item>
	/// <term><c>MaxValue</c></term>
	/// <description>The size which will be returned when we are outside the min value.</description>
	/// </item>
	/// <item>
	/// <term><c>CurrentScale</c></term>
	/// <description>The largest amount added to the size as the mouse distance approaches zero.</description>
	/// </item>
	/// <item>
	/// <term><c>MinValue</c></term>
	/// <description>The mouse distance inside which the size grows beyond the max size value.</description>
	/// </item>
	/// </list>
	/// <para>
	/// The size returned will be a value between <c>MaxValue</c> and <c>MaxValue</c> plus <c>CurrentScale</c>.
	/// </para>
	/// </remarks>
	public sealed class MouseDistanceToSizeConverter : IValueConverter
	{
		/// <summary>
		/// Convert a mouse distance value into a size.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Just get the double value from the passed object.
			double mouseDistance = Math.Abs((double)value);

			// Parse the parameter values.
			string[] args = ((string)parameter).Split('|');

			// The parameter must be a string holding three values split by '|', in the order
			// max|scale|min, parsed with the invariant culture; fewer parts throw.
			double maxValue = InvariantConvert.ParseDouble(args[0]);
			double currentScale = InvariantConvert.ParseDouble(args[1]);
			// A minValue of zero or less means no distance is ever inside it, so maxValue is
			// always returned and the division by minValue squared is never reached.
			double minValue = InvariantConvert.ParseDouble(args[2]);

			// Only if we are inside the min value we need to grow the size
			return (mouseDistance < minValue)
					? (maxValue) + (currentScale * Math.Pow((minValue - mouseDistance), 2) / Math.Pow(minValue, 2))
					: maxValue;
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
