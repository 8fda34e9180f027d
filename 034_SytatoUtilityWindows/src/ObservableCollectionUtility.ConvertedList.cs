/*
 * Keeps a read-only observable list of converted items in step with a read-only observable source
 * list. An inner object builds the converted copy, subscribes to the source's change events and
 * applies each add, move, remove, replace or reset to the copy. It disposes converted items that
 * drop out. The public wrapper hands out the read-only view and holds the inner object as its
 * disposal scope; after Dispose, Collection throws and the source subscription is removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;

namespace Sytato.Utility.Windows
{
   public sealed class ConvertedReadOnlyCollection<TTarget> : NotifyPropertyChangedDispatcherBase, IDisposable
   {
      #region Public

      /// <summary>
      /// Throws ObjectDisposedException once Dispose has run; a null m_scope serves as the disposed
      /// marker.
      /// </summary>
      public ReadOnlyObservableCollection<TTarget> Collection
      {
         get
         {
            VerifyAccess();

            if (m_scope == null)
               throw new ObjectDisposedException("ConvertedReadOnlyCollection");

            return m_collTarget;
         }
      }

      public void Dispose()
      {
         // Repeated calls do nothing, since m_scope is cleared after the first.
         if (m_scope != null)
         {
            m_scope.Dispose();
            m_scope = null;
         }
      }

      /// <summary>
      /// The source item type stays inside this factory, so the public type depends only on
      /// TTarget; the inner object serves both as the holder of the list and as the scope disposed
      /// with the wrapper.
      /// </summary>
      internal static ConvertedReadOnlyCollection<TTarget> CreateConvertedCollection<TSource>(
         ReadOnlyObservableCollection<TSource> collSource,
         Func<TSource, TTarget> fnConvert)
      {
         var collectionImpl = new ConvertedReadOnlyCollectionImpl<TSource>(collSource, fnConvert);
         return new ConvertedReadOnlyCollection<TTarget>(collectionImpl.Collection, collectionImpl);
      }

      #endregion // Public

      #region Fields

      readonly ReadOnlyObservableCollection<TTarget> m_collTarget;
      IDisposable m_scope;

      #endregion // Fields

      #region Private Helpers

      private ConvertedReadOnlyCollection(ReadOnlyObservableCollection<TTarget> collTarget, IDisposable scope)
      {
         m_collTarget = collTarget;
         m_scope = scope;
      }

      private class ConvertedReadOnlyCollectionImpl<TSource> : IDisposable
      {
         public ConvertedReadOnlyCollectionImpl(ReadOnlyObservableCollection<TSource> collSource, Func<TSource, TTarget> fnConvert)
         {
            if (collSource == null)
               throw new ArgumentNullException("collSource");
            if (fnConvert == null)
               throw new ArgumentNullException("fnConvert");

            // Captured so that Dispose can check it runs on the thread that created this object.
            m_dispatcher = Dispatcher.CurrentDispatcher;

            m_collSource = collSource;
            m_fnConvert = fnConvert;
            // The initial copy converts every current source item, in source order.
            m_collTarget = collSource.Select(fnConvert).ToObservableCollection();

            m_collReadOnly = new ReadOnlyObservableCollection<TTarget>(m_collTarget);

            ((INotifyCollectionChanged) m_collSource).CollectionChanged += SourceCollectionChanged;
         }

         public ReadOnlyObservableCollection<TTarget> Collection { get { return m_collReadOnly; } }

         public void Dispose()
         {
            m_dispatcher.VerifyAccess();

            if (!m_bDisposed)
            {
               m_bDisposed = true;
               ((INotifyCollectionChanged) m_collSource).CollectionChanged -= SourceCollectionChanged;
               // Converted items that are IDisposable were created here, so they are disposed
               // along with the copy.
               m_collTarget.OfType<IDisposable>().ForEach(disposable => disposable.Dispose());
            }
         }

         private void SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
         {
            IDisposable disposable = null;

            switch (e.Action)
            {
               case NotifyCollectionChangedAction.Add:
                  Verify.IsTrue(e.NewStartingIndex >= 0);
                  // A single item may be inserted at any index. Several items are accepted only
                  // when appended: adding 3 items at index 5 to a 5-item copy works, but at index
                  // 2 it throws.
                  if (e.NewItems.Count == 1)
                     m_collTarget.Insert(e.NewStartingIndex, m_fnConvert((TSource)e.NewItems[0]));
                  else if (e.NewStartingIndex == m_collTarget.Count)
                     m_collTarget.AddRange(e.NewItems.Cast<TSource>().Select(x => m_fnConvert(x)));
                  else
                     throw new NotSupportedException("Can only add multiple items at the end of a collection.");
                  break;

               case NotifyCollectionChangedAction.Move:
                  // Only single-item moves are handled, and the existing converted item is moved
                  // without being converted again.
                  Verify.IsTrue((e.OldItems.Count == 1) && (e.OldStartingIndex >= 0));
                  Verify.IsTrue((e.NewItems.Count == 1) && (e.NewStartingIndex >= 0));
                  m_collTarget.Move(e.OldStartingIndex, e.NewStartingIndex);
                  break;

               case NotifyCollectionChangedAction.Remove:
                  Verify.IsTrue((e.OldItems.Count == 1) && (e.OldStartingIndex >= 0));
                  // The removed item is disposed only after the switch, so listeners see the
                  // removal before the item is torn down.
                  disposable = m_collTarget[e.OldStartingIndex] as IDisposable;
                  m_collTarget.RemoveAt(e.OldStartingIndex);
                  break;

               case NotifyCollectionChangedAction.Replace:
                  Verify.IsTrue((e.OldItems.Count == 1) && (e.OldStartingIndex >= 0));
                  Verify.IsTrue((e.NewItems.Count == 1) && (e.NewStartingIndex >= 0));
                  disposable = m_collTarget[e.OldStartingIndex] as IDisposable;
                  // The new item is converted, and the converted item it replaces is disposed
                  // after the switch.
                  m_collTarget[e.OldStartingIndex] = m_fnConvert((TSource)e.NewItems[0]);
                  break;

               case NotifyCollectionChangedAction.Reset:
                  // On reset, every disposable converted item is disposed, and the copy is rebuilt
                  // from the whole source.
                  m_collTarget.OfType<IDisposable>().ForEach(candidate => candidate.Dispose());
                  m_collTarget.Clear();

                  // The reset event carries no items, so the sender is read as the full list;
                  // ReadOnlyObservableCollection implements IList of its item type.
                  foreach (var element in (IList<TSource>)sender)
                     m_collTarget.Add(m_fnConvert(element));

                  break;

               default:
                  throw new InvalidOperationException();
            }

            if (disposable != null)
               disposable.Dispose();
         }

         /// <summary>
         /// Ensures that the unsubscribe and the disposal of items happen only once.
         /// </summary>
         bool m_bDisposed;
         readonly ReadOnlyObservableCollection<TSource> m_collSource;
         readonly ObservableCollection<TTarget> m_collTarget;
         readonly ReadOnlyObservableCollection<TTarget> m_collReadOnly;
         readonly Func<TSource, TTarget> m_fnConvert;
         readonly Dispatcher m_dispatcher;
      }

      #endregion // Private Helpers
   }
}
