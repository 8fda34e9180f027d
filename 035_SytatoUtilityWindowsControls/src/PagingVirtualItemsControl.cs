/*
 * Shows a large list through a smaller window: the full ItemsSource is split into items above, a
 * window of about c_maxItems items handed to the base control, and items below. Scroll position
 * changes are deferred. When the visible range nears either edge of the window and hidden items
 * remain on that side, the slices are joined and split again around the current view. When
 * scrolling down reaches the end with nothing hidden below, GetNextPageBehavior is executed to
 * fetch more. IsPaging is set during a re-split and cleared shortly after.
 */
using System.Linq;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Sytato.Utility.Windows.Controls
{
	public class PagingVirtualItemsControl : VirtualItemsControl
	{
		private const int c_maxItems = 100;
		public static DependencyProperty ItemsSourceProperty;
		public static readonly DependencyProperty GetNextPageBehaviorProperty;
		public static readonly DependencyProperty IsGettingNextPageProperty;

		private readonly DispatcherCaller m_callerPositionChanged;
		private readonly DispatcherCaller m_callerSetIsPagingToFalse;
		private int m_bottomItemIndex;
		/// <summary>
		/// These three slices, in order, make up the whole list; m_topItems.Count is the offset
		/// between window indices and full-list indices.
		/// </summary>
		private IList m_topItems;
		private IList m_items;
		private IList m_bottomItems;

		static PagingVirtualItemsControl()
		{
			ItemsSourceProperty = DependencyPropertyUtility<PagingVirtualItemsControl>.Register<IList>(x => x.ItemsSource, null, x => x.PagingVirtualItemsControl_ItemsSourceChanged);
			GetNextPageBehaviorProperty = DependencyPropertyUtility<PagingVirtualItemsControl>.Register<Behavior>(x => x.GetNextPageBehavior, null);
			IsGettingNextPageProperty = DependencyPropertyUtility<PagingVirtualItemsControl>.Register<bool>(x => x.IsGettingNextPage, false);
		}

		public PagingVirtualItemsControl() 
		{
			PositionChanged += new EventHandler(VirtualItemsControl_PositionChanged);
			// Starting at -1 makes the first position check see a change.
			m_bottomItemIndex = -1;
   			m_callerPositionChanged = new DispatcherCaller(TimeSpan.FromMilliseconds(200),VirtualItemsControl_PositionChanged);
   			m_callerSetIsPagingToFalse = new DispatcherCaller(TimeSpan.FromMilliseconds(100),() => IsPaging = false);
			this.Unloaded += new RoutedEventHandler(PagingVirtualItemsControl_Unloaded);
		}

		public IList ItemsSource
		{
			get { return (IList)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public Behavior GetNextPageBehavior
		{
			get { return (Behavior)GetValue(GetNextPageBehaviorProperty); }
			set { SetValue(GetNextPageBehaviorProperty, value); }
		}

		public bool IsGettingNextPage
		{
			get { return (bool)GetValue(IsGettingNextPageProperty); }
			set { SetValue(IsGettingNextPageProperty, value); }
		}

		public bool IsPaging 
		{ 
			get;
			private set; 
		}

		/// <summary>
		/// Before any pages exist it returns 0 whatever the input, so a first load starts at the
		/// top.
		/// </summary>
		protected int GetAbsoluteItemIndex(int relativeIndex)
		{
			if (m_topItems == null)
			{
				return 0;
			}
			return relativeIndex + m_topItems.Count;
		}

		protected virtual int GetDesiredTopItemIndex()
		{
			return GetAbsoluteItemIndex(TopItemIndex);
		}

		private void CreatePages(IList itemsSource, int desiredTopItemIndex, int desiredBottomItemIndex)
		{
			if (itemsSource.Count <= c_maxItems)
			{
				m_topItems = new List<object>();
				m_bottomItems = new List<object>();
				m_items = itemsSource;
			}
			else
			{
				// Example: 250 items and a desired range of 120..129 give windowSize 10 and
				// halfSize 45, so the window is 75..174, with 75 items above and 75 below.
				int windowSize = desiredBottomItemIndex - desiredTopItemIndex + 1;
				int halfSize = (int)Math.Ceiling((c_maxItems - windowSize) / 2.0);
				int topItemIndex = Math.Max(desiredTopItemIndex - halfSize, 0);
				int bottomItemIndex = Math.Min(desiredBottomItemIndex + halfSize, itemsSource.Count - 1);
				m_topItems = itemsSource.Cast<object>().Take(topItemIndex).ToList();
				m_items = itemsSource.Cast<object>().Skip(topItemIndex).Take((bottomItemIndex + 1) - topItemIndex).ToList();
				m_bottomItems = itemsSource.Cast<object>().Skip(bottomItemIndex + 1).ToList();
			}
			
			base.ItemsSource = m_items;
			// The scroll target is the desired top converted back to a window index, which is 45
			// in the example.
			ScrollItemIntoView(desiredTopItemIndex - m_topItems.Count);
		}

		private void PagingVirtualItemsControl_ItemsSourceChanged(IList oldItemsSource, IList newItemsSource)
		{
			if (newItemsSource != null)
			{
				CreatePages(newItemsSource, GetDesiredTopItemIndex(), GetAbsoluteItemIndex(BottomItemIndex));
			}
			else
			{
				m_topItems = null;
				m_items = null;
				m_bottomItems = null;
				base.ItemsSource = null;
			}
		}

		private void VirtualItemsControl_PositionChanged(object sender, EventArgs e)
		{
			// Defers the check through m_callerPositionChanged instead of running it on each
			// event.
			m_callerPositionChanged.CallSoon();
		}

		private void VirtualItemsControl_PositionChanged()
		{
			var oldIndex = m_bottomItemIndex;
			var curIndex = BottomItemIndex;

			if (oldIndex != curIndex)
			{
				var isGoingDown = curIndex > oldIndex;
				if (m_items != null)
				{
					// Re-split when the visible edge is within two items of the window's end in
					// the scroll direction and hidden items remain on that side.
					if ((isGoingDown && (curIndex + 2) >= m_items.Count && m_bottomItems.Count != 0) ||
						(!isGoingDown && (TopItemIndex - 2) <= 0 && m_topItems.Count != 0))
					{
						IsPaging = true;
						// Scrolling up moves the desired top back by one item.
						CreatePages(m_topItems.Cast<object>().Concat(m_items.Cast<object>()).Concat(m_bottomItems.Cast<object>()).ToList(), GetAbsoluteItemIndex(isGoingDown?TopItemIndex:TopItemIndex-1), GetAbsoluteItemIndex(BottomItemIndex));
						m_callerSetIsPagingToFalse.CallSoon();
					}
					else if (isGoingDown && (curIndex + 2) >= m_items.Count && GetNextPageBehavior != null && GetNextPageBehavior.CanExecute())
					{
						GetNextPageBehavior.Execute();
					}
				}
				// Stored whether or not paging ran, so the next direction is judged against the
				// last seen position.
				m_bottomItemIndex = curIndex;
			}
		}
		void PagingVirtualItemsControl_Unloaded(object sender, RoutedEventArgs routedEventArgs)
		{
			// Drops any pending position check once the control is unloaded.
			m_callerPositionChanged.Cancel();
		}
	}
}
