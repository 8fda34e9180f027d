/*
 * Provides three attached behaviours for Selector controls: selecting the first item when nothing
 * is selected, scrolling the selection into view, and mirroring selection changes into an external
 * IList. Auto-select keeps a Items.CollectionChanged subscription wrapped in a disposable scope,
 * which it stores in a private attached property so it can be ended later. A loaded/unloaded
 * policy adds an ItemsSource change handler, and that handler restarts the scope. The other two
 * features hook SelectionChanged directly.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Sytato.Utility.Windows
{
	public static class SelectorUtility
	{
		/// <summary>
		/// When true, index 0 is selected whenever the selector has items but no selection, both at
		/// once and after each change to its items.
		/// </summary>
		public static readonly DependencyProperty AutoSelectFirstItemProperty =
			DependencyPropertyUtility.RegisterAttached<bool, Selector>(
				typeof(SelectorUtility), "AutoSelectFirstItem", false,
				SelectorUtility_AutoSelectFirstItemChanged);

		public static bool GetAutoSelectFirstItem(DependencyObject d)
		{
			return (bool)d.GetValue(AutoSelectFirstItemProperty);
		}

		public static void SetAutoSelectFirstItem(DependencyObject d, bool value)
		{
			d.SetValue(AutoSelectFirstItemProperty, value);
		}

		/// <summary>
		/// When true, a null selection does not make BringSelectedItemIntoView fall back to
		/// scrolling to the first item.
		/// </summary>
		public static readonly DependencyProperty BringSelectedItemIntoViewShouldIgnoreNullProperty =
			DependencyPropertyUtility.RegisterAttached<bool, Selector>(
				typeof(SelectorUtility), "BringSelectedItemIntoViewShouldIgnoreNull", false);

		public static bool GetBringSelectedItemIntoViewShouldIgnoreNull(DependencyObject d)
		{
			return (bool)d.GetValue(BringSelectedItemIntoViewShouldIgnoreNullProperty);
		}

		public static void SetBringSelectedItemIntoViewShouldIgnoreNull(DependencyObject d, bool value)
		{
			d.SetValue(BringSelectedItemIntoViewShouldIgnoreNullProperty, value);
		}

		public static readonly DependencyProperty BringSelectedItemIntoViewProperty =
			DependencyPropertyUtility.RegisterAttached<bool, Selector>(
				typeof(SelectorUtility), "BringSelectedItemIntoView", false,
				SelectorUtility_BringSelectedItemIntoViewChanged);

		public static bool GetBringSelectedItemIntoView(DependencyObject d)
		{
			return (bool)d.GetValue(BringSelectedItemIntoViewProperty);
		}

		public static void SetBringSelectedItemIntoView(DependencyObject d, bool value)
		{
			d.SetValue(BringSelectedItemIntoViewProperty, value);
		}

		/// <summary>
		/// The list receives every item the selector adds to its selection and loses every item it
		/// removes, as reported by SelectionChanged.
		/// </summary>
		public static readonly DependencyProperty SynchronizeSelectedItemsWithProperty =
			DependencyPropertyUtility.RegisterAttached<IList, Selector>(
				typeof(SelectorUtility), "SynchronizeSelectedItemsWith", (IList)null,
				SelectorUtility_SynchronizeSelectedItemsWithChanged);

		public static IList GetSynchronizeSelectedItemsWith(DependencyObject d)
		{
			return (IList)d.GetValue(SynchronizeSelectedItemsWithProperty);
		}

		public static void SetSynchronizeSelectedItemsWith(DependencyObject d, IList value)
		{
			d.SetValue(SynchronizeSelectedItemsWithProperty, value);
		}

		#region Implementation

		/// <summary>
		/// Turning on selects immediately, then attaches the policy, then opens the scope; turning
		/// off ends the scope before detaching the policy.
		/// </summary>
		private static void SelectorUtility_AutoSelectFirstItemChanged(Selector selector, bool bOld, bool bNew)
		{
			if (bNew)
			{
				AutoSelectFirstItem(selector);
				AutoSelectFirstItemPolicy.Attach(selector);
				StartAutoSelectFirstItemScope(selector);
			}
			else
			{
				EndAutoSelectFirstItemScope(selector);
				AutoSelectFirstItemPolicy.Detach(selector);
			}
		}

		/// <summary>
		/// Runs through the policy when the selector loads, so ItemsSource changes restart the
		/// collection subscription.
		/// </summary>
		private static void AutoSelectFirstItemSelector_Loaded(Selector selector)
		{
			DependencyPropertyUtility.AddPropertyChangedHandler(
				selector, ItemsControl.ItemsSourceProperty,
				AutoSelectFirstItemSelector_ItemsSourceChanged);
		}

		private static void AutoSelectFirstItemSelector_Unloaded(Selector selector)
		{
			DependencyPropertyUtility.RemovePropertyChangedHandler(
				selector, ItemsControl.ItemsSourceProperty,
				AutoSelectFirstItemSelector_ItemsSourceChanged);
		}

		/// <summary>
		/// Ending first and then starting leaves exactly one CollectionChanged handler, since the
		/// old scope is disposed before a new one is stored.
		/// </summary>
		private static void AutoSelectFirstItemSelector_ItemsSourceChanged(object sender, EventArgs e)
		{
			Selector selector = (Selector)sender;

			EndAutoSelectFirstItemScope(selector);
			StartAutoSelectFirstItemScope(selector);
		}

		/// <summary>
		/// Example: SelectedIndex -1 with 3 items sets SelectedIndex to 0; an empty list or an
		/// existing selection is left unchanged.
		/// </summary>
		private static void AutoSelectFirstItem(Selector selector)
		{
			if (selector.SelectedIndex == -1 && selector.Items.Count > 0)
			{
				selector.SelectedIndex = 0;
			}
		}

		private static readonly DependencyProperty AutoSelectFirstItemScopeProperty =
			DependencyPropertyUtility.RegisterAttached<IDisposable, Selector>(
				typeof(SelectorUtility), "AutoSelectFirstItemScope", null);

		private static void StartAutoSelectFirstItemScope(Selector selector)
		{
			// The collection is captured in a local so the unsubscribe delegate detaches from the
			// same object it subscribed to.
			INotifyCollectionChanged items = selector.Items;
			NotifyCollectionChangedEventHandler fnChanged = delegate { AutoSelectFirstItem(selector); };
			items.CollectionChanged += fnChanged;

			// Storing the scope on the selector lets EndAutoSelectFirstItemScope find and dispose
			// it later; its delegate removes fnChanged.
			selector.SetValue(AutoSelectFirstItemScopeProperty, Scope.Create(delegate
			{
				items.CollectionChanged -= fnChanged;
			}));
		}

		private static void EndAutoSelectFirstItemScope(Selector selector)
		{
			// When no scope is stored, for instance before any start, nothing happens; the value
			// is cleared before disposal.
			IDisposable scope = selector.GetValue(AutoSelectFirstItemScopeProperty) as IDisposable;
			if (scope != null)
			{
				selector.ClearValue(AutoSelectFirstItemScopeProperty);
				scope.Dispose();
			}
		}

		private static readonly LoadedElementPolicy<Selector> AutoSelectFirstItemPolicy =
			new LoadedElementPolicy<Selector>(
				AutoSelectFirstItemSelector_Loaded,
				AutoSelectFirstItemSelector_Unloaded);

		/// <summary>
		/// Turning on subscribes to SelectionChanged and scrolls once right away; turning off only
		/// unsubscribes.
		/// </summary>
		private static void SelectorUtility_BringSelectedItemIntoViewChanged(Selector selector, bool bOld, bool bNew)
		{
			if (bNew)
			{
				selector.SelectionChanged += BringSelectedItemIntoViewSelector_SelectionChanged;

				// execute the code on first bind, since the event won't fire
				BringSelectedItemIntoView(selector);
			}
			else
			{
				selector.SelectionChanged -= BringSelectedItemIntoViewSelector_SelectionChanged;
			}
		}

		private static void BringSelectedItemIntoViewSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			BringSelectedItemIntoView((Selector)sender);
		}

		private static void BringSelectedItemIntoView(Selector selector)
		{
			object item = selector.SelectedItem;
			// Example: no selection, 5 items and the ignore flag false scrolls to Items[0]; with
			// the flag true or no items, nothing is scrolled.
			if (item == null && selector.Items.Count != 0 && !GetBringSelectedItemIntoViewShouldIgnoreNull(selector))
			{
				item = selector.Items[0];
			}

			if (item != null)
			{
				ItemsControlUtility.ScrollIntoView(selector, item);
			}
		}

		/// <summary>
		/// The handler is added only on a null-to-list change, so swapping one list for another
		/// keeps a single subscription; setting null removes it.
		/// </summary>
		private static void SelectorUtility_SynchronizeSelectedItemsWithChanged(Selector selector, IList listOld, IList listNew)
		{
			if (listNew != null)
			{
				if (listOld == null)
					selector.SelectionChanged += SynchronizeSelectedItemsWithSelector_SelectionChanged;
			}
			else
			{
				selector.SelectionChanged -= SynchronizeSelectedItemsWithSelector_SelectionChanged;
			}
		}

		private static void SynchronizeSelectedItemsWithSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The list is read at each event, so it always targets the currently attached list;
			// removals are applied before additions.
			IList listSynchronized = GetSynchronizeSelectedItemsWith((DependencyObject)sender);

			foreach (object item in e.RemovedItems)
			{
				listSynchronized.Remove(item);
			}
			foreach (object item in e.AddedItems)
			{
				listSynchronized.Add(item);
			}
		}

		#endregion // Implementation
	}
}
