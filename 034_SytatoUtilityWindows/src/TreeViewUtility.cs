using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sytato.Utility.Windows
{
	public static class TreeViewUtility
	{
		public static readonly DependencyProperty FocusSelectedItemOnMouseDownProperty = DependencyPropertyUtility.RegisterAttached<bool, TreeView>(typeof(TreeViewUtility), "FocusSelectedItemOnMouseDown", false, TreeViewUtility_FocusSelectedItemOnMouseDownChanged);

		public static bool GetFocusSelectedItemOnMouseDown(DependencyObject d)
		{
			return (bool)d.GetValue(TreeViewUtility.FocusSelectedItemOnMouseDownProperty);
		}

		public static void SetFocusSelectedItemOnMouseDown(DependencyObject d, bool value)
		{
			d.SetValue(TreeViewUtility.FocusSelectedItemOnMouseDownProperty, value);
		}

		public static readonly DependencyProperty FocusSelectedItemOnGotFocusProperty = DependencyPropertyUtility.RegisterAttached<bool, TreeView>(typeof(TreeViewUtility), "FocusSelectedItemOnGotFocus", false, TreeViewUtility_FocusSelectedItemOnGotFocusChanged);

		public static bool GetFocusSelectedItemOnGotFocus(DependencyObject d)
		{
			return (bool)d.GetValue(TreeViewUtility.FocusSelectedItemOnGotFocusProperty);
		}

		public static void SetFocusSelectedItemOnGotFocus(DependencyObject d, bool value)
		{
			d.SetValue(TreeViewUtility.FocusSelectedItemOnGotFocusProperty, value);
		}

		private static void TreeViewUtility_FocusSelectedItemOnMouseDownChanged(TreeView tv, bool bOld, bool bNew)
		{
			if (bOld)
			{
				tv.MouseDown -= FocusSelectedItemOnMouseDown_MouseDown;
			}
			if (bNew)
			{
				tv.MouseDown += FocusSelectedItemOnMouseDown_MouseDown;
			}
		}

		/// <summary>
		/// Sends a mouse-down on the tree to the selected item; if that cannot take focus, focuses
		/// the tree itself.
		/// </summary>
		private static void FocusSelectedItemOnMouseDown_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Forces focus to the tree in an expected place. In this case, the current item.

			TreeView tv = (TreeView)sender;

			bool bHandled = false;

			bool bFocusTreeView = true;

			if (tv.SelectedItem != null)
			{
				// NOTE: the order of this check is important.
				// WPF puts the focus back to whereever the mouse was clicked, so this must be the last operation that might change the focus.

				DependencyObject source = e.OriginalSource as DependencyObject;
				TreeViewItem itemOver = (source != null) ? VisualTreeUtility.FindAncestorOrSelf<TreeViewItem>(source) : null;
				// A click on the selected item that already has keyboard focus needs no change and
				// stays unhandled.
				if ((itemOver != null) && itemOver.IsSelected && itemOver.IsKeyboardFocused)
				{
					// No need to change focus.
					bFocusTreeView = false;
				}
				else
				{
					// The focus change is performed here and the event is marked handled, so the
					// default mouse handling does not move focus back to the clicked point.
					bHandled = FocusSelectedItem(tv);
					bFocusTreeView = !bHandled;
				}
			}

			if (bFocusTreeView)
			{
				// No selected item could be focused; just focus the tree.
				IInputElement elemFocus = Keyboard.Focus(tv);
				// Handled only if the tree actually took focus; a refused Keyboard.Focus leaves
				// the event for others.
				if (elemFocus == tv)
				{
					bHandled = true;
				}
			}

			e.Handled = bHandled;
		}

		static void TreeViewUtility_FocusSelectedItemOnGotFocusChanged(TreeView tv, bool bOld, bool bNew)
		{
			if (bOld)
			{
				tv.GotFocus -= FocusSelectedItemOnGotFocus_GotFocus;
			}
			if (bNew)
			{
				tv.GotFocus += FocusSelectedItemOnGotFocus_GotFocus;
			}
		}

		private static void FocusSelectedItemOnGotFocus_GotFocus(object sender, RoutedEventArgs e)
		{
			// When focus changes to somewhere along the tree view (including bubbled from the selected item),
			// force the focus back on the tree's selected item, if necessary.

			bool bHandled = false;

			DependencyObject source = e.OriginalSource as DependencyObject;
			TreeViewItem itemOver = (source != null) ? VisualTreeUtility.FindAncestorOrSelf<TreeViewItem>(source) : null;
			// Focus that already sits inside the selected item is left alone, which also stops the
			// redirect from looping when that item's own GotFocus bubbles up.
			if ((itemOver == null) || (!itemOver.IsSelected) || (!itemOver.IsKeyboardFocusWithin))
			{
				TreeView tv = (TreeView)sender;
				if (tv.SelectedItem != null)
				{
					bHandled = FocusSelectedItem(tv);
				}
			}

			e.Handled = bHandled;
		}

		/// <summary>
		/// Finds the first selected container in pre-order and focuses it; false when none is
		/// realized or focus is refused.
		/// </summary>
		private static bool FocusSelectedItem(TreeView tv)
		{
			bool bHandled = false;

			// Only generated containers are searched, so a selected item inside a collapsed or
			// virtualized branch is not found.
			TreeViewItem item = VisualTreeUtility.FindDescendant<TreeViewItem>(tv, TreeTraversal.PreOrder, itemTest => itemTest.IsSelected);
			if (item != null)
			{
				IInputElement elemFocus = Keyboard.Focus(item);
				if (elemFocus == item)
				{
					bHandled = true;
				}
			}

			return bHandled;
		}

		public static readonly DependencyProperty SelectItemOnMouseDownProperty = DependencyPropertyUtility.RegisterAttached<bool, FrameworkElement>(typeof(TreeViewUtility), "SelectItemOnMouseDown", false, TreeViewUtility_SelectItemOnMouseDownChanged);

		public static bool GetSelectItemOnMouseDown(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(TreeViewUtility.SelectItemOnMouseDownProperty);
		}

		public static void SetSelectItemOnMouseDown(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(TreeViewUtility.SelectItemOnMouseDownProperty, value);
		}

		private static void TreeViewUtility_SelectItemOnMouseDownChanged(FrameworkElement target, bool oldValue, bool newValue)
		{
			if (oldValue)
			{
				target.MouseDown -= SelectItemOnMouseDown_MouseDown;
			}
			if (newValue)
			{
				target.MouseDown += SelectItemOnMouseDown_MouseDown;
			}
		}

		/// <summary>
		/// Attached to elements inside a tree item; selects that item on a mouse-down that would
		/// not select it by default.
		/// </summary>
		private static void SelectItemOnMouseDown_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Selects the ancestor tree view item based where there was a mouse down event.

			TreeViewItem itemSender = VisualTreeUtility.FindAncestorOrSelf<TreeViewItem>(sender as DependencyObject);

			TreeViewItem itemOver = VisualTreeUtility.FindAncestorOrSelf<TreeViewItem>(e.OriginalSource as DependencyObject);
			// Only when the click lands within the same tree item as the element carrying the
			// handler, so clicks in nested child items are left to them.
			if ((itemOver != null) && (itemOver == itemSender))
			{
				// Only handle mouse downs that would not perform the selection normally.

				// If already selected, do not handle, as WPF will automatically will move the focus to the item.
				if (!itemOver.IsSelected)
				{
					itemOver.IsSelected = true;
				}
			}
		}

		public static readonly DependencyProperty FocusItemOnSelectionProperty =
			DependencyPropertyUtility.RegisterAttached<bool, TreeViewItem>(typeof(TreeViewUtility), "FocusItemOnSelection", false, TreeViewUtility_FocusItemOnSelectionChanged);

		public static bool GetFocusItemOnSelection(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(TreeViewUtility.FocusItemOnSelectionProperty);
		}

		public static void SetFocusItemOnSelection(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(TreeViewUtility.FocusItemOnSelectionProperty, value);
		}

		private static void TreeViewUtility_FocusItemOnSelectionChanged(TreeViewItem target, bool oldValue, bool newValue)
		{
			if (oldValue)
			{
				target.Selected -= FocusItemOnSelection_Selected;
			}
			if (newValue)
			{
				target.Selected += FocusItemOnSelection_Selected;
			}
		}

		/// <summary>
		/// Attached per item; the Selected event bubbles, so marking it handled keeps ancestor
		/// items from also pulling focus.
		/// </summary>
		private static void FocusItemOnSelection_Selected(object sender, RoutedEventArgs e)
		{
			// If not already handled, force focus onto the tree view item.
			// This allows events like folder mouse-down to select and focus the folder, even if not handled by the tree view.

			TreeViewItem item = (TreeViewItem)sender;

			if (!item.IsKeyboardFocused)
			{
				Keyboard.Focus(item);
			}

			e.Handled = true;
		}
	}
}
