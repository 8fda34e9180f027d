using System.Windows;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
	/// <summary>
	/// Carries a template for combo box styles to read through an attached property. The default is
	/// null, and this class does nothing with the value itself.
	/// </summary>
	public class ComboBoxStyleHelper
	{
		/// <summary>
		/// Gets the value of the SelectionItemTemplate attached property for a given dependency object.
		/// </summary>
		/// <param name="dependencyObject">The object for which the property value is read.</param>
		public static DataTemplate GetSelectionItemTemplate(DependencyObject dependencyObject)
		{
			return (DataTemplate)dependencyObject.GetValue(SelectionItemTemplateProperty);
		}

		/// <summary>
		/// Sets the value of the SelectionItemTemplate attached property to a given dependency object.
		/// </summary>
		/// <param name="dependencyObject">The object to which the property value is written.</param>
		public static void SetSelectionItemTemplate(DependencyObject dependencyObject, DataTemplate value)
		{
			dependencyObject.SetValue(SelectionItemTemplateProperty, value);
		}

		/// <summary>
		/// Identifies the SelectionItemTemplate dependency property
		/// </summary>
		public static readonly DependencyProperty SelectionItemTemplateProperty =
			DependencyProperty.RegisterAttached("SelectionItemTemplate", typeof(DataTemplate),
			typeof(ComboBoxStyleHelper), new PropertyMetadata(null));


	}
}
