/*
 * Converts strings to DataType objects through the TypeConverter mechanism. The trimmed string is
 * looked up first as a key in DataTypeManager.Instance.DataTypes and then as an alias. Any other
 * source value goes to the base converter.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace Sytato.DataTypes.Converters
{
    public sealed class DataTypeConverter : System.ComponentModel.TypeConverter
    {	public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof (System.String))
                return true;
            else
                return base.CanConvertFrom (context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string str)
            {
                // Trimming makes " Date " and "Date" resolve to the same entry.
                string strST = str.Trim();
                // An exact key match takes priority over an alias with the same spelling.
                if (DataTypeManager.Instance.DataTypes.TryGetValue(strST, out DataType dt))
                    return dt;
                else
                    return DataTypeManager.Instance.FindDataTypeByAlias(strST);
            }
            else
                return base.ConvertFrom (context, culture, value);
        }
    }
}
