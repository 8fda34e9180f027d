using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// MultiView is a utility class that contains the infrastructure code to
	/// support multiple sibling views. Many applications into a 'rough mode'
	/// which shows more debugging information and a 'final' mode to print
	/// documents and hide debugging code. A traditional way to support this
	/// is to use 'Visibility = X == null ? Collapsed : Visible' many times
	/// over. However, this method is repetitive and if another view is added
	/// it must be added in numerous places. Additionally, if you do 2-phase
	/// zooming (drawing a custom zoom first and then loading a high-fi
	/// zoom when it is available) you need to also store and rebind
	/// DataContexts.
	///
	/// MultiView resolves all of this by using modified collapse / visible
	/// code. Views are stored as parent / sibling relationships. The code
	/// also varies visibility so that the 'fallback' references (managed
	/// via normal bindings) are valid.
	/// </summary>
	public static class MultiView
	{
		/// <summary>
		/// GetCurrentView returns the currently visible view.
		/// </summary>
		/// <param name="obj">Supplies the master view wrapper.</param>
		/// <returns>
		/// Returns the UIElement that is currently visible. May be null
		/// if no view is currently visible or the 0th view is active.
		/// </returns>
		public static UIElement GetCurrentView(DependencyObject obj)
		{
			// Null when no view has been selected yet, which leaves only the 0th view showing.
			return (UIElement)obj.GetValue(CurrentViewProperty);
		}

		/// <summary>
		/// SetCurrentView sets the currently visible view.
		/// </summary>
		/// <param name="obj">Supplies the master view wrapper.</param>
		/// <param name="value">
		/// Supplies the UIElement that should be visible instead of the
		/// 0th view.
		/// </param>
		public static void SetCurrentView(DependencyObject obj, UIElement value)
		{
			obj.SetValue(CurrentViewProperty, value);
		}

		/// <summary>
		/// GetIsView returns whether the given element is a view.
		/// </summary>
		/// <param name="obj">Supplies the element in question.</param>
		/// <returns>
		/// Returns true if the element is a view.
		/// </returns>
		public static bool GetIsView(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsViewProperty);
		}

		/// <summary>
		/// SetIsView marks the element as either a view or not.
		/// </summary>
		/// <param name="obj">Supplies the element in question.</param>
		/// <param name="value">
		/// Supplies the value to put on the element.
		/// </param>
		public static void SetIsView(DependencyObject obj, bool value)
		{
			obj.SetValue(IsViewProperty, value);
		}

		// attempt to preserve focus
		private static void CurrentViewPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			UIElement elemOld = e.OldValue as UIElement;
			UIElement elemNew = e.NewValue as UIElement;

			// clear the visibility of the old view, if there is one
			bool bSetFocus = false;
			// Only a view that is still visible is collapsed. Whether focus was inside it is read
			// before collapsing, because collapsing takes keyboard focus away from it.
			if (elemOld != null && elemOld.Visibility == Visibility.Visible)
			{
				if (elemOld.IsKeyboardFocusWithin)
					bSetFocus = true;

				elemOld.Visibility = Visibility.Collapsed;
			}

			// Setting an element that is already visible does nothing, so re-selecting the current
			// view never moves focus.
			if (elemNew != null && elemNew.Visibility != Visibility.Visible)
			{
				// This must come before setting Visible. The IsView handler collapses an element
				// the first time it is marked, so the reverse order would leave the new view
				// collapsed.
				SetIsView(elemNew, true);
				elemNew.Visibility = Visibility.Visible;

				bool bShouldSetFocus = bSetFocus;
				if (!bShouldSetFocus)
				{
					// when we don't need to restore focus directly, determine whether the focus was close
					UIElement elemFocused = Keyboard.FocusedElement as UIElement;
					// Focus that is nowhere, or that sits on an ancestor of the new view, counts
					// as close enough to pull focus into the new view.
					if (elemFocused == null || elemFocused.IsAncestorOf(elemNew))
						bShouldSetFocus = true;
				}

				if (bShouldSetFocus)
				{
					// We want to set focus to the new view and allow it to restore
					// the previously-focused child

					// Our first focus attempt involves directly moving focus. This
					// will not work if the new view does not have focusable children.
					// In that case, we mark the view itself as focusable and set focus
					// onto it directly so that it has focus and can set focus to the
					// previously focused element when it is focused.

					DispatcherUtility.BeginInvoke(Dispatcher.CurrentDispatcher, delegate
					{
						// This runs later through the dispatcher, after the visibility change.
						// MoveFocus(Next) lands on the first focusable descendant; Focus() on the
						// view itself is the fallback when there is none.
						if (!elemNew.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)))
						{
							elemNew.Focus();
						}
					});
				}
			}
		}

		private static void IsViewPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			// Only the false-to-true change collapses the element. Marking an already registered
			// view again, as CurrentViewPropertyChanged does, leaves its visibility alone.
			if ((bool)e.NewValue && (bool)e.OldValue != true)
			{
				// upon registration change the visibility to collapsed so that
				// it matches the state of other views
				UIElement elem = dependencyObject as UIElement;
				if (elem != null)
				{
					elem.Visibility = Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// CurrentView is an attached property containing the view that is
		/// currently visible.
		/// </summary>
		public static readonly DependencyProperty CurrentViewProperty =
			DependencyProperty.RegisterAttached("CurrentView", typeof(UIElement), typeof(MultiView),
				new PropertyMetadata(null, CurrentViewPropertyChanged));

		/// <summary>
		/// IsView is an attached property that marks that the given element
		/// is a view and should be involved in MultiView operations.
		/// </summary>
		public static readonly DependencyProperty IsViewProperty =
			DependencyProperty.RegisterAttached("IsView", typeof(bool), typeof(MultiView),
				new PropertyMetadata(false, IsViewPropertyChanged));
	}
}
