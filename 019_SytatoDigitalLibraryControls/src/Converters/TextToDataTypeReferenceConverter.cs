using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sytato.DataTypes;
using Sytato.RichText;
using System.Windows.Data;

namespace Sytato.DigitalLibrary.Controls.Converters
{
	/// <summary>
	/// Text and its data type parse into a reference. A reference renders back into the data type
	/// and text pair.
	/// </summary>
	public sealed class TextToDataTypeReferenceConverter : IMultiValueConverter
	{
		/// <summary>
		/// Convert from the data type and the string to the reference.
		/// </summary>
		/// <param name="values">
		/// values[0] is a DataType and values[1] and a string
		/// </param>
		/// <returns>
		/// Returns a DataTypeReference given a data type and a string, otherwise Binding.DoNothing 
		/// is returned.
		/// </returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Make sure DataType and string are given. 
			if (values == null || values.Length != 2 || !(values[0] is DataType) || !(values[1] is string)) 
				return Binding.DoNothing;
			
			var dt = (DataType)values[0];
			var strText = (string)values[1];
			// Parsing uses the current culture's format info, not the culture argument.
			return dt.CurrentCultureFormatInfo.ParseReference(strText);
		}

		/// <summary>
		/// Convert from the reference to the DataType and the string
		/// </summary>
		/// <param name="value">
		/// The value to be converted back (e.g. a DataTypeReference)
		/// </param>
		/// <returns>
		/// Returns an array of objects, where [0] is the data type of the reference
		/// and [1] is the reference rendered in the current culture.
		/// </returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			if (!(value is DataTypeReference)) 
				return new object[] { Binding.DoNothing, "" };

			var dtReference = (DataTypeReference)value;
			var datatype = dtReference.DataType;
			// Renders in Short style unless the parameter is a DataTypeRenderStyle.
			var strReference = dtReference.RenderCurrentCulture((parameter is DataTypeRenderStyle) ? (DataTypeRenderStyle)parameter : DataTypeRenderStyle.Short);

			return new object[] { datatype, strReference };
		}
	}
}
