/*
 * Runs a pager whose PageCount and CurrentPage dependency properties drive a private Pages list
 * and two flags that say whether a previous or next page exists. Pages holds up to 20 page numbers
 * around the current page. Changing PageCount first re-coerces CurrentPage into 1..PageCount and
 * then rebuilds Pages and the flags. Changing CurrentPage also rebuilds them, scrolls an optional
 * element into view and raises the bubbling PageChanged event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls
{
	public partial class PagingControl : UserControl
	{
		/// <summary>
		/// The event bubbles, so handlers on any ancestor element receive page changes.
		/// </summary>
		public static readonly RoutedEvent PageChangedEvent = EventManager.RegisterRoutedEvent
			("PageChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PagingControl));
		

		public event RoutedEventHandler PageChanged {
			add { this.AddHandler(PageChangedEvent, value); }
			remove { this.RemoveHandler(PageChangedEvent, value); }
		}
		public PagingControl()
		{
			InitializeComponent();
		}

		public int PageCount {
			get { return (int)GetValue(PageCountProperty); }
			set { SetValue(PageCountProperty, value); }
		}
		public int CurrentPage {
			get { return (int)GetValue(CurrentPageProperty); }
			set { SetValue(CurrentPageProperty, value); }
		}
		public Behavior<int> GoToPageBehavior {
			get { return (Behavior<int>)GetValue(GoToPageBehaviorProperty); }
			set { SetValue(GoToPageBehaviorProperty, value); }
		}
		public FrameworkElement PageChangeBringIntoView {
			get { return (FrameworkElement)GetValue(PageChangeBringIntoViewProperty); }
			set { SetValue(PageChangeBringIntoViewProperty, value); }
		}
		public bool IsPreviousPageAvailable {
			get { return (bool)GetValue(IsPreviousPageAvailableProperty); }
			set { SetValue(IsPreviousPageAvailableProperty, value); }
		}
		public bool IsNextPageAvailable {
			get { return (bool)GetValue(IsNextPageAvailableProperty); }
			set { SetValue(IsNextPageAvailableProperty, value); }
		}

		/// <summary>
		/// This is a read-only dependency property, so the setter must go through PagesPropertyKey.
		/// Only this class can assign it.
		/// </summary>
		private ReadOnlyCollection<int> Pages {
			get { return (ReadOnlyCollection<int>)GetValue(PagesProperty); }
			set { SetValue(PagesPropertyKey, value); }
		}
		
		public static readonly DependencyProperty PageCountProperty = DependencyPropertyUtility.Register<Int32, PagingControl>
			("PageCount", 0, self => self.PageCountChanged);
		public static readonly DependencyProperty CurrentPageProperty = DependencyPropertyUtility.Register<Int32, PagingControl>
			("CurrentPage", 0, self => self.CurrentPageChanged, self => self.CoerceCurrentPage);
		
		public static readonly DependencyProperty GoToPageBehaviorProperty = DependencyPropertyUtility.Register<Behavior<int>, PagingControl>
			("GoToPageBehavior", null);
		public static readonly DependencyProperty PageChangeBringIntoViewProperty = DependencyPropertyUtility.Register<FrameworkElement, PagingControl>
			("PageChangeBringIntoView", null);
		
		public static readonly DependencyProperty IsPreviousPageAvailableProperty = DependencyPropertyUtility.Register<Boolean, PagingControl>
			("IsPreviousPageAvailable", false);
		public static readonly DependencyProperty IsNextPageAvailableProperty = DependencyPropertyUtility.Register<Boolean, PagingControl>
			("IsNextPageAvailable", false);
		
		/// <summary>
		/// These binding helpers map the current page to its neighbour. For example, 7 becomes 6
		/// here and 8 in NextPageConverter.
		/// </summary>
		public static readonly IValueConverter PreviousPageConverter = TypedValueConverter.Create<int, int>
			(currentPage => currentPage - 1);
		public static readonly IValueConverter NextPageConverter = TypedValueConverter.Create<int, int>
			(currentPage => currentPage + 1);

		private static readonly DependencyPropertyKey PagesPropertyKey =
			DependencyPropertyUtility.RegisterReadOnly<ReadOnlyCollection<int>, PagingControl>
			("Pages", null);

		private static readonly DependencyProperty PagesProperty = PagesPropertyKey.DependencyProperty;

		/// <summary>
		/// This is the most page numbers listed at once when PageCount exceeds it.
		/// </summary>
		private const int c_nSegmentSize = 20;
		
		private void PageCountChanged(int oldValue, int newValue)
		{
			// This runs first because GetPages positions its window from CurrentPage.
			CoerceValue(CurrentPageProperty); //coerce CurrentPage to ensure it is within bounds

			Pages = Enumerable.ToList( (newValue == 0) ? Enumerable.Empty<int>() : GetPages(newValue) ).AsReadOnly();

			// With PageCount 0, coercion leaves CurrentPage at 1, so both flags come out false.
			IsNextPageAvailable = (CurrentPage < PageCount);
			IsPreviousPageAvailable = (CurrentPage > 1);
		}
		
		private ReadOnlyCollection<int> GetPages(int nPageCount)
		{
			// The window starts ten pages before the current page and holds up to 20 numbers. With
			// 50 pages and page 25 it skips 15 and lists 16..35. At page 5 it lists 1..20.
			IEnumerable<int> seqPages = 
				(nPageCount > c_nSegmentSize)
				? Enumerable.Range(1, nPageCount).Skip(Math.Max(0, CurrentPage - 10)).Take(c_nSegmentSize)
				: Enumerable.Range(1, nPageCount);

			return Enumerable.ToList( seqPages ).AsReadOnly();
		}

		private void CurrentPageChanged(int oldValue, int newValue)
		{
			CommandManager.InvalidateRequerySuggested(); //tell commands from nested bindings to check for update

			if (PageChangeBringIntoView != null) {
	            PageChangeBringIntoView.BringIntoView();
			}
			
			// Pages is rebuilt here because the window moves with CurrentPage.
			Pages = GetPages(PageCount);
			IsNextPageAvailable = (CurrentPage < PageCount);
			IsPreviousPageAvailable = (CurrentPage > 1);

			// The event is raised last so handlers see Pages and both availability flags already
			// updated.
			RaisePageChangedEvent();
		}

		private object CoerceCurrentPage(int baseValue)
		{
			// Clamps the value to 1..PageCount, applying the upper bound first. Zero or a negative
			// value becomes 1, and 60 with 50 pages becomes 50. With PageCount 0 the result is 1.
			return Math.Max(1, Math.Min(PageCount, baseValue));
		}

		private void RaisePageChangedEvent()
		{
			RoutedEventArgs args = new RoutedEventArgs(PageChangedEvent);
			RaiseEvent(args);
		}
	}
}
