/*
 * Merges the values of a multi-binding into one flat read-only observable list. Unset values are
 * dropped, enumerable values are spliced in through a CollectionContainer, and other values become
 * single items. The list is taken from the default view of a CompositeCollection and is refilled
 * from that view whenever it reports a change, so later changes in the source collections reach
 * the result.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;


namespace Sytato.Utility.Windows.Converters
{
   internal sealed class CompositeListConverter : IMultiValueConverter
   {
      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
      {
         var list = new CompositeCollection(values.Length);

         foreach (object value in values)
         {
            if (value == DependencyProperty.UnsetValue)
               continue;

            var enumerable = value as IEnumerable;
            // A string is IEnumerable as well, so a string value is added as a container over its
            // characters, not as one item.
            list.Add(enumerable == null ? value : new System.Windows.Data.CollectionContainer { Collection = enumerable });
         }

         var cv = CollectionViewSource.GetDefaultView(list);
         // Snapshot of the view's items at this moment; the CollectionChanged handler below
         // replaces its whole contents on each view change.
         var listTarget = cv.Cast<object>().ToObservableCollection();

         // Use a custom read-only collection in order to keep the original collection view alive
         var result = new OurReadOnlyObservableCollection<object>(listTarget, cv);

         // Keep the target collection in sync with the view
         cv.CollectionChanged += (s, e) => listTarget.ReplaceItems(cv.Cast<object>());

         return result;
      }

      public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         return null;
      }

      class OurReadOnlyObservableCollection<T> : System.Collections.ObjectModel.ReadOnlyObservableCollection<T>
      {
         public OurReadOnlyObservableCollection(System.Collections.ObjectModel.ObservableCollection<T> list, ICollectionView cvKeepAlive)
            : base(list)
         {
            m_cvKeepAlive = cvKeepAlive;
         }

         ICollectionView m_cvKeepAlive;
      }
   }
}
