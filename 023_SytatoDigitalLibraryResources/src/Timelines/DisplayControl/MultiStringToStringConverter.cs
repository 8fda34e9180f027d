/*
 * Joins the string values of a multi-binding into one string, using the converter parameter as the
 * separator when it is a string and nothing otherwise. Non-string values add neither their text
 * nor a separator, and an empty values array gives "".
 */
using System;
using System.Windows.Data;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
	public class MultiStringToStringConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string str = "";
			string strSeparator = "";
			object o;
			int cValues = values.Length;

			if (parameter is string)
				strSeparator = (string)parameter;

			// All but the last value take a trailing separator; the last is appended bare.
			// Example: ["a", 5, "b"] with ", " gives "a, b".
			for (int i = 0; i < cValues - 1; ++i)
			{
				o = values[i];

				if (o is string)
					str += (string)o + strSeparator;
			}

			if (cValues > 0)
			{
				o = values[cValues - 1];

				if (o is string)
					str += (string)o;
			}

			return str;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
	}
}
