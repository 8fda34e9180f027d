/*
 * Renders all references of a ParsedReferenceCollection as one rich text sequence, styled by the
 * converter parameter or Long by default. ConvertReferences unwraps each parsed entry to its
 * DataTypeReference and hands the list to the first entry's format info.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.RichText;
using System.Windows.Data;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Controls.Converters
{
	/// <summary>
	/// Converts a parsed reference into a rich text element collection.
	/// </summary>
	/// <remarks>
	/// All given references must have the same data type and the same style.
	/// </remarks>
    public class ParsedReferenceToRichTextConverter : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    	{
    		var style = DataTypeRenderStyle.Long;
    		if (parameter is DataTypeRenderStyle) style = (DataTypeRenderStyle)parameter;
			return ConvertReferences(value as ParsedReferenceCollection, style);
    	}

    	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    	{
    		throw new NotSupportedException();
    	}

    	private static IEnumerable<RichTextElement> ConvertReferences(ParsedReferenceCollection references, DataTypeRenderStyle style)
    	{
    		// Null, empty or None-style input returns an empty list, never null.
    		if (references != null && references.Count > 0 && style != DataTypeRenderStyle.None)
			{
				// Only the first reference's data type supplies the formatting, so every reference
				// is rendered with that one format info.
				return references[0].Reference.DataType.CurrentCultureFormatInfo.RenderRichTextReferences(
					new List<DataTypeReference>(
						references.Select(r => r.Reference)),
						style);
    		}
			return new List<RichTextElement>();
    	}
    }
}
