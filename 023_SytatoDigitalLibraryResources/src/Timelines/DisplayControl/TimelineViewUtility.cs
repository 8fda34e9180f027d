/*
 * Value converters for timeline bindings. SkinToTitle looks up a skin's display title, and
 * HasContent tells whether a plain-text or rich-text field has anything to show.
 */
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Collections.Generic;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    public static class TimelineViewUtility
    {
        #region Converters
        /// <summary>
        /// When no title is found, returns UnsetValue so the binding uses its fallback rather than
        /// showing null.
        /// </summary>
        public static readonly IValueConverter SkinToTitle =
            TypedValueConverter.Create<string, object>(s => TimelineResourceToolBarDisplayModel.GetSkinTitle(s) ?? DependencyProperty.UnsetValue);

        public static readonly IMultiValueConverter HasContent = new HasContentConverter();

        private class HasContentConverter : IMultiValueConverter
        {
            public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
            {
                // Expects at least two values: a string first, then a RichTextElement sequence.
                // UnsetValue in either slot counts as no content, and any other type in those
                // slots makes the cast throw.
                return (((values[0] != DependencyProperty.UnsetValue) && (!string.IsNullOrEmpty((string)values[0])))
                    || ((values[1] != DependencyProperty.UnsetValue) && ((IEnumerable<RichTextElement>)values[1]).IfNotNull(x => x.NullIfEmpty()) != null));
            }

            /// <summary>
            /// One-way only.
            /// </summary>
            public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new System.NotSupportedException();
            }
        }

        #endregion
    }
}
