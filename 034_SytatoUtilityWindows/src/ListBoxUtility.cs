using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// ListBoxUtility offers basic attached properties for adjusting the
	/// behavior of the ListBox.
	/// </summary>
	public static class ListBoxUtility
	{
		#region SelectItemOnMouseDown

		/// <summary>
		/// This attached property will force the ListBox to select an item
		/// when the mouse button is clicked. The clicked item is then
		/// focused, which is one way ListBoxes handle focus. This method
		/// overrides the built-in behavior which might require whitespace
		/// after the item to trigger the selection of an item.
		/// </summary>
		public static readonly DependencyProperty SelectItemOnMouseDownProperty =
			DependencyPropertyUtility.RegisterAttached<bool, ListBox>(
				typeof(ListBoxUtility),
				"SelectItemOnMouseDown", false,
				ListBoxUtility_SelectItemOnMouseDownChanged);

		public static bool GetSelectItemOnMouseDown(DependencyObject d)
		{
			return (bool)d.GetValue(SelectItemOnMouseDownProperty);
		}

		public static void SetSelectItemOnMouseDown(DependencyObject d, bool value)
		{
			d.SetValue(SelectItemOnMouseDownProperty, value);
		}

		private static void ListBoxUtility_SelectItemOnMouseDownChanged(ListBox target, bool oldValue, bool newValue)
		{
			// The old handler is removed before a new one is added, so toggling never stacks
			// handlers.
			if (oldValue == true)
			{
				ElementUtility.RemoveHandler(target, ListBox.MouseDownEvent, new MouseButtonEventHandler(SelectItemOnMouseDown_MouseDown));
			}
			if (newValue == true)
			{
				// HandledEventsToo keeps this running even when the item or ListBox has already
				// marked the mouse down handled.
				ElementUtility.AddHandler(target, ListBox.MouseDownEvent, new MouseButtonEventHandler(SelectItemOnMouseDown_MouseDown), ElementEventHandlerOptions.HandledEventsToo);
			}
		}

		private static void SelectItemOnMouseDown_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Clicks outside any item, such as on empty space, change neither selection nor focus.
			ListBoxItem item = VisualTreeUtility.FindAncestorOrSelf<ListBoxItem>(e.OriginalSource as DependencyObject);
			if (item != null)
			{
				// Only an unselected item is set; focus moves to the clicked item in both cases.
				if (!item.IsSelected)
				{
					item.IsSelected = true;
				}
				Keyboard.Focus(item);
			}
		}

		#endregion // SelectItemOnMouseDown

		#region FocusSelectedItemOnMouseDown

		/// <summary>
		/// This attached property will force the ListBox to focus the item
		/// that it has selected when your application first receives a
		/// mouse click. The mouse click is handled in an attempt to prevent
		/// the ListBox from taking focus itself; if the selected item can
		/// become focused, that item gets focus. For changes that happen
		/// without regard for the focus (such as insertions), this
		/// focusing may not work.
		/// </summary>
		/// <remarks>
		/// This will not work on a tunneling MouseDown handler, as it will
		/// not set Handled to true so that the ListBox still gets focus.
		/// </remarks>
		public static readonly DependencyProperty FocusSelectedItemOnMouseDownProperty =
			DependencyPropertyUtility.RegisterAttached<bool, ListBox>(
				typeof(ListBoxUtility), "FocusSelectedItemOnMouseDown", false,
				ListBoxUtility_FocusSelectedItemOnMouseDownChanged);

		public static bool GetFocusSelectedItemOnMouseDown(DependencyObject d)
		{
			return (bool)d.GetValue(FocusSelectedItemOnMouseDownProperty);
		}

		public static void SetFocusSelectedItemOnMouseDown(DependencyObject d, bool value)
		{
			d.SetValue(FocusSelectedItemOnMouseDownProperty, value);
		}

		private static void ListBoxUtility_FocusSelectedItemOnMouseDownChanged(ListBox box, bool bOld, bool bNew)
		{
			// Unsubscribing before subscribing keeps a single handler per ListBox.
			if (bOld)
				box.MouseDown -= FocusSelectedItemOnMouseDown_MouseDown;
			if (bNew)
				box.MouseDown += FocusSelectedItemOnMouseDown_MouseDown;
		}

		private static void FocusSelectedItemOnMouseDown_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ListBox box = (ListBox)sender;

			// we only handle if we actually focus, for side-effect reasons
			bool bHandled = false;

			// in order to work on the first handled MouseDown event, we
			// need to prevent the list box from taking focus, so that we
			// can set the focus to the subitem; standard input act before
			// the event is sent, so as to prevent focus sniping
			bool bFocusListBox = true;

			// With nothing selected, control goes straight to focusing the ListBox.
			if (box.SelectedItem != null)
			{
				// The do/while(false) lets break skip the rest of the block.
				do
				{
					// if it was an item that was clicked and it is selected,
					// then let the ListBox handle the Focus as it sees fit

					DependencyObject doOriginal = e.OriginalSource as DependencyObject;
					ListBoxItem itemClicked = (doOriginal != null) ? VisualTreeUtility.FindAncestorOrSelf<ListBoxItem>(doOriginal) : null;
					// When the clicked item is already selected and focused, nothing is focused
					// and the event stays unhandled.
					if (itemClicked != null && itemClicked.IsSelected == true && itemClicked.IsKeyboardFocused == true)
					{
						bFocusListBox = false;
						break;
					}

					// otherwise, focus the selected item instead of the ListBox

					ListBoxItem itemSelected = (ListBoxItem)box.ItemContainerGenerator.ContainerFromItem(box.SelectedItem);

					// focus the selected item, so that the ListBox behaves as if it
					// lost focus and returns focus to their last focused element
					IInputElement elemNewFocus = itemSelected != null ? Keyboard.Focus(itemSelected) : null;
					// Keyboard.Focus returns whatever ended up focused, so comparing confirms the
					// item itself took focus. itemSelected is null when no container exists for
					// the selected item.
					if (elemNewFocus != null && elemNewFocus == itemSelected)
					{
						bHandled = true;
					}

					// we only need to force the ListBox to take focus if our
					// preferred element couldn't be focused
					bFocusListBox = !bHandled;
				}
				while (false);
			}

			// Reached when nothing is selected or the selected item could not take focus.
			if (bFocusListBox)
			{
				// otherwise, let the ListBox take focus

				IInputElement elemNewFocus = Keyboard.Focus(box);
				if (elemNewFocus == box)
				{
					bHandled = true;
				}
			}

			// Handled is only set after a focus request succeeded; otherwise the ListBox's own
			// mouse handling proceeds.
			e.Handled = bHandled;
		}

		#endregion // FocusSelectedItemOnMouseDown

		#region FocusItemWhenSelected

		/// <summary>
		/// This property focuses the item when the item is selected; otherwise,
		/// the ListBox will select the item but not focus it.
		/// </summary>
		public static readonly DependencyProperty FocusItemWhenSelectedProperty =
			DependencyPropertyUtility.RegisterAttached<bool, ListBox>(
				typeof(ListBoxUtility), "FocusItemWhenSelected", false,
				ListBoxUtility_FocusItemWhenSelectedChanged);

		public static bool GetFocusItemWhenSelected(DependencyObject d)
		{
			return (bool)d.GetValue(FocusItemWhenSelectedProperty);
		}

		public static void SetFocusItemWhenSelected(DependencyObject d, bool value)
		{
			d.SetValue(FocusItemWhenSelectedProperty, value);
		}

		private static void ListBoxUtility_FocusItemWhenSelectedChanged(ListBox box, bool bOld, bool bNew)
		{
			if (bOld)
			{
				ElementUtility.RemoveHandler(box, ListBoxItem.SelectedEvent, new RoutedEventHandler(FocusItemWhenSelectedChanged_Selected));
			}
			if (bNew)
			{
				// the routed event can be handled if handled events are requested
				ElementUtility.AddHandler(box, ListBoxItem.SelectedEvent, new RoutedEventHandler(FocusItemWhenSelectedChanged_Selected), ElementEventHandlerOptions.HandledEventsToo);
			}
		}

		private static void FocusItemWhenSelectedChanged_Selected(object sender, RoutedEventArgs e)
		{
			ListBoxItem item = e.OriginalSource as ListBoxItem;
			if (item != null)
			{
				ListBox box = (ListBox)sender;
				// Focus only moves to the item when it is already inside the ListBox, so selection
				// changes from code don't take focus from elsewhere.
				if (box.IsKeyboardFocusWithin == true)
				{
					Keyboard.Focus(item);
				}
			}
		}

		#endregion // FocusItemWhenSelected
	}
}
