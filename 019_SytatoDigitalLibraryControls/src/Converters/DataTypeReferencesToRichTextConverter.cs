using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sytato.DataTypes;
using System.Windows.Data;

namespace Sytato.DigitalLibrary.Controls.Converters
{
	/// <summary>
	/// Converts a collection of data type references into a rich text element collection.
	/// </summary>
	/// <remarks>
	/// All given references must have the same style.
	/// </remarks>
    public class DataTypeReferencesToRichTextConverter : IValueConverter
    {
    	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    	{
    		// Long is the default unless the parameter is a DataTypeRenderStyle. A null or empty
    		// sequence, or style None, gives null.
    		var style = DataTypeRenderStyle.Long;
    		if (parameter is DataTypeRenderStyle) style = (DataTypeRenderStyle)parameter;
            var references = value as IEnumerable<DataTypeReference>;

			if (references != null && references.Any() && style != DataTypeRenderStyle.None)
            {
				// Format info comes from the first reference only. The sequence is enumerated
				// again by ToList, so it must be repeatable.
				return references.First().DataType.CurrentCultureFormatInfo.RenderRichTextReferences(references.ToList(), style);
    		}
    		return null;
    	}

    	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    	{
    		return null;
    	}
    }
}
