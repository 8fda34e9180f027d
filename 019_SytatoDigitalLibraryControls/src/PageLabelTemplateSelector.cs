/*
 * Picks the template for one page number in a pager list. The item must be a boxed int. It gets
 * "PageLabelTemplate" when it equals the owning PagingControl's CurrentPage, and
 * "PageLinkTemplate" otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls
{
	public sealed class PageLabelTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			var nPage = (int)item;
			var strTemplateName = "PageLinkTemplate";
			
			var control = (FrameworkElement)container;

			// The PagingControl is found as the DataContext of the nearest ItemsControl. Any other
			// DataContext keeps the link template.
			var itemsControl = VisualTreeUtility.FindAncestorOrSelf<ItemsControl>(container);
			if (itemsControl != null) {
				var pagingControl = itemsControl.DataContext as PagingControl;
				if ((pagingControl != null) && (pagingControl.CurrentPage == nPage)) {
					strTemplateName = "PageLabelTemplate";
				}
			}
			return control.FindResource(strTemplateName) as DataTemplate; //can be null
		}
	}
}
