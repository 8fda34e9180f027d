/*
 * Renders a single DataTypeReference as rich text elements for the current culture. It uses the
 * DataTypeRenderStyle passed as converter parameter, or Long when none is given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Sytato.DataTypes;
using Sytato.RichText;
using System.Windows.Data;

namespace Sytato.DigitalLibrary.Controls.Converters
{
	public class DataTypeReferenceToRichTextConverter : IValueConverter
    {
    	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    	{
    		var style = DataTypeRenderStyle.Long;
    		if (parameter is DataTypeRenderStyle) style = (DataTypeRenderStyle)parameter;
			return ConvertReference(value as DataTypeReference, style); 
    	}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    	{
    		throw new NotSupportedException();
    	}

    	/// <summary>
    	/// Converts a data type reference into a rich text element collection.
    	/// </summary>
    	private static IEnumerable<RichTextElement> ConvertReference(DataTypeReference dtr, DataTypeRenderStyle style)
        {
            // A null or non-reference value, or style None, yields an empty list instead of null,
            // so the bound target gets an empty collection.
            if (dtr != null && style != DataTypeRenderStyle.None)
            {
				return dtr.RenderRichTextCurrentCulture(style);
    		}
    		return new List<RichTextElement>();
    	}
    }
}
