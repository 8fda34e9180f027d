/*
 * Converts strings to values of the PennerDoubleAnimation.Equations enum by exact, case-sensitive
 * name match, and converts values back to their names, so equations can be given as text.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Sytato.Utility.Windows.Animations
{
	public class PennerDoubleAnimationTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(Enum);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Iterates the enum's values as ints and compares each name in turn; a string that
			// matches no name yields null rather than an exception.
			foreach(int iValue in Enum.GetValues(typeof(PennerDoubleAnimation.Equations)))
			{
				if(Enum.GetName(typeof(PennerDoubleAnimation.Equations), iValue) == value.ToString())
					return (PennerDoubleAnimation.Equations) iValue;
			}
			
			return null;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if(value == null)
				return null;

			return ((PennerDoubleAnimation.Equations) value).ToString();
		}
	}
}
