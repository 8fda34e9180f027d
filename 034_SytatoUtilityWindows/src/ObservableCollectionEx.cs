/*
 * An observable collection that can add many items as one change. AddRange appends to the
 * underlying list and then raises one Count notification, one indexer notification and one Add
 * notification starting at the old count, instead of one set per item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Sytato.Utility.Windows
{
   public sealed class ObservableCollectionEx<T> : ObservableCollection<T>, ICollectionEx<T>
   {
      public ObservableCollectionEx() { }
      public ObservableCollectionEx(IEnumerable<T> collection) : base(collection) { }

      public void AddRange(IEnumerable<T> collection)
      {
         if (collection == null)
            throw new ArgumentNullException("collection");

         if (Items.IsReadOnly)
            throw new NotSupportedException("The collection is read-only.");

         // Throws if this is called from a CollectionChanged handler while several handlers are
         // attached, the same as the base Add.
         CheckReentrancy();

         int startingCount = Items.Count;

         var immutableCollection = collection.ToReadOnlyCollection();
         CollectionUtility.AddRange(Items, immutableCollection);

         // Empty input changes nothing and raises no events.
         if (Items.Count != startingCount)
         {
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, immutableCollection, startingCount));
         }
      }
   }
}
