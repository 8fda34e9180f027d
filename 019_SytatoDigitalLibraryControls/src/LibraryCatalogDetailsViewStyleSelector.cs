/*
 * Chooses a list view item style: grouped field models get the group style and every other item
 * gets the details style, both looked up from the container's resources.
 */
using System.Windows;
using System.Windows.Controls;
using Sytato.DigitalLibrary.ViewModels;

namespace Sytato.DigitalLibrary.Controls
{
    class LibraryCatalogDetailsViewStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject objContainer)
        {
            var fe = (FrameworkElement)objContainer;
            return (Style) (item is CatalogGroupedFieldModel ? fe.FindResource("OurListViewItemStyleGroup") : fe.FindResource("OurListViewItemStyleDetails"));
        }
    }
}
