/*
 * Turns a dictionary of citation field values into a read-only collection of rich text elements,
 * rendered in the short citation style for the current culture. Both the single-value and the
 * multi-value conversion feed GetRenderedCitationAsRichText, which looks the format name up
 * through CitationFormatManager. A null result becomes DependencyProperty.UnsetValue, so the
 * binding uses its fallback. Conversion back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Sytato.DigitalLibrary.Citations;
using Sytato.Globalization;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Controls.Converters
{
    public class CitationFieldsToRichTextConverter : IValueConverter, IMultiValueConverter
    {
        #region IValueConverter members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GetRenderedCitationAsRichText(parameter as string ?? CitationFormatManager.DefaultFormatName, value as IDictionary<string, string>) ?? DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IMultiValueConverter members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two bound values are expected; any other count yields UnsetValue rather than
            // a partial rendering.
            if (values.Length != 2)
            {
                return DependencyProperty.UnsetValue;
            }

            // values[0] must be the field dictionary and values[1] the format name. A non-string
            // format name falls back to the default format, while a non-dictionary first value
            // yields UnsetValue.
            return GetRenderedCitationAsRichText(values[1] as string ?? CitationFormatManager.DefaultFormatName, values[0] as IDictionary<string, string>) ?? DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        public static ReadOnlyCollection<RichTextElement> GetRenderedCitationAsRichText(
            string strCitationFormat, IDictionary<string, string> dictCitationFields)
        {
            if (strCitationFormat == null)
            {
                return null;
            }

            if (dictCitationFields == null)
            {
                return null;
            }

            var citationFormat = CitationFormatManager.GetFormatOrDefault(strCitationFormat);
            return citationFormat.RenderCitation(CitationStyle.Short, dictCitationFields, Culture.Current);
        }
    }
}
