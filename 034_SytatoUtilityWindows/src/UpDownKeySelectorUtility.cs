using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Sytato.Utility.Windows
{
    public static class UpDownKeySelectorUtility
    {
        /// <summary>
        /// Moves the selection to the next visible, enabled, selectable item. bAllowWrap lets the
        /// selection run off either end to no selection. bWrapAround keeps searching from the other
        /// end after that.
        /// </summary>
        public static void UpDownKeySelector_PreviewKeyDown(Selector selector, KeyEventArgs e, bool bAllowWrap, bool bWrapAround)
        {
            // The key is left unhandled while the list is hidden.
            if (selector.IsVisible == false)
                return;

            int nSelectedIndex = selector.SelectedIndex;
            int nCount = selector.Items.Count;

            if (nCount != 0)
            {
                if (e.Key == Key.Up)
                {
                    do
                    {
                        // With no selection and wrapping allowed, search upwards from below the last item.
                        if ((nSelectedIndex == -1) && bAllowWrap && (GenerateContainer(selector, nCount - 1) != null))
                        {
                            // Starting at nCount makes the first decrement land on the last item.
                            nSelectedIndex = nCount;
                            bWrapAround = false;
                        }
                        else if (nSelectedIndex == -1)
                        {
                            // Otherwise only the first item is tried.
                            nSelectedIndex = 1;
                            bWrapAround = false;
                        }

                        // Move up to the next item that can be selected.
                        do
                        {
                            nSelectedIndex--;
                        } while (nSelectedIndex >= 0 && CanSelectContainer(GenerateContainer(selector, nSelectedIndex)) == false);

                        if (nSelectedIndex != -1)
                            break;
                    } while (bWrapAround == true);
                }
                else
                {
                    do
                    {
                        // Starting from no selection, search only once.
                        if (nSelectedIndex == -1)
                            bWrapAround = false;

                        // Move down to the next item that can be selected.
                        do
                        {
                            nSelectedIndex++;
                        } while (nSelectedIndex < nCount && CanSelectContainer(GenerateContainer(selector, nSelectedIndex)) == false);

                        // We didn't find an item to select.
                        if (nSelectedIndex == nCount)
                        {
                            // If wrapping is allowed, go to no selection, or to the last item if the first has no container.
                            if (bAllowWrap)
                            {
                                // With three items whose first has no container, the index becomes
                                // 2; otherwise it becomes -1, meaning no selection.
                                nSelectedIndex = (GenerateContainer(selector, 0) == null) ? nCount - 1 : -1;
                            }
                        }
                    } while (nSelectedIndex == -1 && bWrapAround == true);
                }

                // This can be -1, which clears the selection.
                selector.SelectedIndex = nSelectedIndex;

                // No selection? Move "selection" to the first thing so that the list scrolls to make it visible.
                if (nSelectedIndex == -1)
                    nSelectedIndex = 0;

                // Ensure the selected item is visible.
                if (nSelectedIndex != -1)
                {
                    var elemSelectedItem = selector.ItemContainerGenerator.ContainerFromIndex(nSelectedIndex) as FrameworkElement;
                    if (elemSelectedItem != null)
                        elemSelectedItem.BringIntoView();
                }
            }

            // The key is marked handled even for an empty list, so the default arrow handling
            // never runs.
            e.Handled = true;
        }

        /// <summary>
        /// Returns null for an index out of range. Briefly selecting the index forces its container
        /// to exist, then the old selection is put back, so selection-changed events fire twice.
        /// </summary>
        private static DependencyObject GenerateContainer(Selector selector, int index)
        {
            DependencyObject d = null;

            // ItemContainerGenerator.ContainerFromIndex does not always work on ListBoxItems so we use a trick to force one to exist for our index.
            if (index >= 0 && index < selector.Items.Count)
            {
                int nSelectedIndex = selector.SelectedIndex;
                selector.SelectedIndex = index;
                d = selector.ItemContainerGenerator.ContainerFromIndex(index);
                selector.SelectedIndex = nSelectedIndex;
            }

            return d;
        }

        private static bool CanSelectContainer(DependencyObject d)
        {
            // All three values must be exactly true; a container without the attached flag set to
            // true is skipped.
            return d != null && 
                   d.GetValue(UIElement.IsVisibleProperty).Equals(true) && 
                   d.GetValue(UIElement.IsEnabledProperty).Equals(true) && 
                   d.GetValue(ListBoxItemUtility.CanSelectContainerProperty).Equals(true);
        }
    }
}
