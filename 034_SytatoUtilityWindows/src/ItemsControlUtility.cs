/*
 * Keeps a grouping rule and a sort rule attached to an ItemsControl applied to the default
 * collection view of whatever ItemsSource the control currently has, and adds a scroll helper that
 * works on any ItemsControl. The first time either description is set, the control's own
 * ItemsSource is bound into the private TrackedItemsSource property. From then on, every
 * ItemsSource replacement runs a handler that removes the descriptions from the old default view
 * and adds them to the new one. Later changes to a description are applied straight to the current
 * view.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Sytato.Globalization;

namespace Sytato.Utility.Windows
{
    public static class ItemsControlUtility
    {
        /// <summary>
        /// Changing this value on a control adds the new GroupDescription to the control's current
        /// default view and removes the old one, or sets up ItemsSource tracking if that has not
        /// happened yet.
        /// </summary>
        public static readonly DependencyProperty GroupDescriptionProperty = DependencyPropertyUtility.RegisterAttached<GroupDescription, ItemsControl>(typeof(ItemsControlUtility), "GroupDescription", null, ItemsControlUtility_GroupDescriptionChanged);
        public static GroupDescription GetGroupDescription(ItemsControl d)
        {
            return (GroupDescription)d.GetValue(GroupDescriptionProperty);
        }
        public static void SetGroupDescription(ItemsControl d, GroupDescription value)
        {
            d.SetValue(GroupDescriptionProperty, value);
        }

        /// <summary>
        /// Nullable, so null means no sort description is attached; only a value with HasValue is
        /// added to a view.
        /// </summary>
        public static readonly DependencyProperty SortDescriptionProperty = DependencyPropertyUtility.RegisterAttached<SortDescription?, ItemsControl>(typeof(ItemsControlUtility), "SortDescription", null, ItemsControlUtility_SortDescriptionChanged);
        public static SortDescription? GetSortDescription(ItemsControl d)
        {
            return (SortDescription?)d.GetValue(SortDescriptionProperty);
        }
        public static void SetSortDescription(ItemsControl d, SortDescription? value)
        {
            d.SetValue(SortDescriptionProperty, value);
        }

        /// <summary>
        /// Private and bound to the same control's ItemsSource, so its change handler runs each
        /// time ItemsSource is replaced and can move the descriptions to the new view.
        /// </summary>
        static readonly DependencyProperty TrackedItemsSourceProperty = DependencyPropertyUtility.RegisterAttached<IEnumerable, ItemsControl>(typeof(ItemsControlUtility), "TrackedItemsSource", null, ItemsControlUtility_TrackedItemsSourceChanged);

        /// <summary>
        /// ListBox has its own ScrollIntoView; other ItemsControls only scroll if a container has
        /// already been generated for the item.
        /// </summary>
        public static void ScrollIntoView(this ItemsControl control, object item)
        {
            ListBox box = control as ListBox;
            if (box != null)
            {
                box.ScrollIntoView(item);
            }
            else
            {
                // ContainerFromItem returns null when no container exists for the item, for
                // example when it has not been generated, and then nothing scrolls.
                FrameworkElement element = control.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
                if (element != null)
                {
                    element.BringIntoView();
                }
            }
        }

        /// <summary>
        /// Reads the current descriptions, which are the ones added to the old view, so the same
        /// instances can be removed there and added to the new view.
        /// </summary>
        static void ItemsControlUtility_TrackedItemsSourceChanged(ItemsControl itemsControl, IEnumerable seqOld, IEnumerable seqNew)
        {
            GroupDescription gd = GetGroupDescription(itemsControl);
            SortDescription? sd = GetSortDescription(itemsControl);

            // GetDefaultView returns null for a null source, so the null-conditional checks also
            // cover a control whose ItemsSource was cleared or is being set for the first time.
            ICollectionView seqOldView = CollectionViewSource.GetDefaultView(seqOld);
            if (seqOldView?.CanGroup == true && gd != null)
            {
                seqOldView.GroupDescriptions.Remove(gd);
            }
            if (seqOldView?.CanSort == true && sd != null)
            {
                seqOldView.SortDescriptions.Remove(sd.Value);
            }

            ICollectionView seqNewView = CollectionViewSource.GetDefaultView(seqNew);
            if (seqNewView?.CanGroup == true && gd != null)
            {
                seqNewView.GroupDescriptions.Add(gd);
            }
            if (seqNewView?.CanSort == true && sd != null)
            {
                seqNewView.SortDescriptions.Add(sd.Value);
            }
            if (seqNewView != null)
            {
                // The view's Culture is set only when the tracked source changes, not when a
                // description changes.
                seqNewView.Culture = Culture.Current.FormatCultureInfo;
            }
        }

        private static void ItemsControlUtility_GroupDescriptionChanged(ItemsControl itemsControl, GroupDescription gdOld, GroupDescription gdNew)
        {
            // The binding exists only after an earlier description change, so its presence shows
            // that the current view already holds the old description.
            if (BindingOperations.IsDataBound(itemsControl, TrackedItemsSourceProperty))
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(itemsControl.ItemsSource);
                if (view?.CanGroup == true && gdOld != null)
                {
                    view.GroupDescriptions.Remove(gdOld);
                }
                if (view?.CanGroup == true && gdNew != null) 
                {
                    view.GroupDescriptions.Add(gdNew);
                }
            }
            else
            {
                // On the first change no description is added here; when the binding transfers
                // ItemsSource into TrackedItemsSource, that property's handler adds the current
                // description to the view.
                BindingOperations.SetBinding(itemsControl, TrackedItemsSourceProperty, new Binding() { Path = new PropertyPath(ItemsControl.ItemsSourceProperty), Source = itemsControl });
            }
        }

        private static void ItemsControlUtility_SortDescriptionChanged(ItemsControl itemsControl, SortDescription? sdOld, SortDescription? sdNew)
        {
            if (BindingOperations.IsDataBound(itemsControl, TrackedItemsSourceProperty))
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(itemsControl.ItemsSource);
                // With the tracking binding in place, this swaps the old sort for the new one on
                // the current view; a null on either side skips that step.
                if (view?.CanSort == true && sdOld.HasValue)
                {
                    view.SortDescriptions.Remove(sdOld.Value);
                }
                if (view?.CanSort == true && sdNew.HasValue)
                {
                    view.SortDescriptions.Add(sdNew.Value);
                }
            }
            else
            {
                // As with grouping, the first sort change only sets up tracking, and the sort is
                // applied once ItemsSource reaches TrackedItemsSource.
                BindingOperations.SetBinding(itemsControl, TrackedItemsSourceProperty, new Binding() { Path = new PropertyPath(ItemsControl.ItemsSourceProperty), Source = itemsControl });
            }
        }
    }
}
