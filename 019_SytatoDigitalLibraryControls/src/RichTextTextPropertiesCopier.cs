/*
 * Copies the character formatting at the end of a rich-text selection onto other elements. The
 * constructor snapshots seven font and brush properties from the element holding the selection's
 * end. SetProperties then writes that snapshot onto any DependencyObject, so one copy can be
 * applied to several targets.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace Sytato.DigitalLibrary.Controls
{
	class RichTextTextPropertiesCopier
	{
		private readonly List<KeyValuePair<DependencyProperty, object>> m_properties = new List<KeyValuePair<DependencyProperty, object>>();

		public RichTextTextPropertiesCopier(TextSelection selection)
		{
			var element = selection.End.Parent;
			foreach (var propertyName in c_propertyNames)
			{
				object value = element.ReadLocalValue(propertyName);
				// ReadLocalValue returns UnsetValue for inherited or styled values, so only
				// formatting set directly on that element is kept.
				if (value != DependencyProperty.UnsetValue)
				{
					m_properties.Add(new KeyValuePair<DependencyProperty, object>(propertyName, value));
				}
			}
		}

		public void SetProperties(DependencyObject element)
		{
			foreach (var kvp in m_properties)
			{
				element.SetValue(kvp.Key, kvp.Value);
			}
		}

		private static readonly DependencyProperty[] c_propertyNames = new DependencyProperty[]
        {
            TextElement.FontSizeProperty,
            TextElement.FontFamilyProperty,
            TextElement.FontStyleProperty,
            TextElement.FontWeightProperty,
            TextElement.FontStretchProperty,
            TextElement.ForegroundProperty,
            TextElement.BackgroundProperty,
        };
	}
}
