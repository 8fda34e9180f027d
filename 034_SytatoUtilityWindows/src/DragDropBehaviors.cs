/*
 * Adds two attached properties that turn any FrameworkElement into a drag source or a drop target.
 * Setting DragSource to a non-null value hooks mouse handlers, and a press followed by a move
 * passes that value to DragDropSource.DoDragDrop. Setting DropBehavior hooks DragOver and Drop,
 * which defer to the attached IBehavior's CanExecute and Execute. A single static flag records a
 * pending press and is shared by every drag-source element. Handlers are added only when a value
 * goes from null to non-null and removed only when it goes back to null. Changing one non-null
 * value to another keeps the existing handlers, and each event reads the current value.
 */
using System.Windows;
using System.Windows.Input;

namespace Sytato.Utility.Windows {
	public static class DragDropBehaviors {
		public static readonly DependencyProperty DragSourceProperty =
			DependencyProperty.RegisterAttached(
				"DragSource",
				typeof(object),
				typeof(DragDropBehaviors),
				new PropertyMetadata(DragSourceChanged));

		public static readonly DependencyProperty DropBehaviorProperty =
			DependencyProperty.RegisterAttached(
				"DropBehavior",
				typeof(IBehavior),
				typeof(DragDropBehaviors),
				new PropertyMetadata(DropBehaviorChanged));

		public static object GetDragSource(DependencyObject elem) {
			return elem.GetValue(DragSourceProperty);
		}

		public static void SetDragSource(DependencyObject elem, object value) {
			elem.SetValue(DragSourceProperty, value);
		}

		/// <summary>
		/// The target must be a FrameworkElement; the cast throws for any other DependencyObject.
		/// </summary>
		private static void DragSourceChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e) {
			FrameworkElement fe = (FrameworkElement)dependencyObject;
			object oldValue = e.OldValue;
			object newValue = e.NewValue;
			if (oldValue == null && newValue != null) {
				// hook-up events
				fe.PreviewMouseDown += Element_MouseDown;
				fe.PreviewMouseMove += Element_MouseMove;
				fe.PreviewMouseUp += Element_MouseUp;
				fe.MouseLeave += Element_MouseLeave;
			} else if (oldValue != null && newValue == null) {
				// unhook events
				fe.PreviewMouseDown -= Element_MouseDown;
				fe.PreviewMouseMove -= Element_MouseMove;
				fe.PreviewMouseUp -= Element_MouseUp;
				fe.MouseLeave -= Element_MouseLeave;
			}
		}

		/// <summary>
		/// PreviewMouseDown fires for any button, so any button press can arm a drag.
		/// </summary>
		private static void Element_MouseDown(object sender, MouseButtonEventArgs e) {
		    s_bClicked = true;
		}

		private static void Element_MouseUp(object sender, MouseButtonEventArgs e) {
		    s_bClicked = false;
		}

		/// <summary>
		/// Clearing the flag before DoDragDrop means one press starts at most one drag. Further
		/// moves do nothing until the next press.
		/// </summary>
		private static void Element_MouseMove(object sender, MouseEventArgs e) {
		    if (s_bClicked) {
				FrameworkElement feSource = (FrameworkElement)sender;
				s_bClicked = false;
				DragDropSource.DoDragDrop(feSource, GetDragSource(feSource), DragDropEffects.All);
			}
		}

		/// <summary>
		/// Leaving the element disarms a pending press, so pressing outside and moving in cannot
		/// start a drag.
		/// </summary>
		private static void Element_MouseLeave(object sender, MouseEventArgs e) {
		    s_bClicked = false;
		}


		public static IBehavior GetDropBehavior(DependencyObject elem) {
			return elem.GetValue(DropBehaviorProperty) as IBehavior;
		}

		public static void SetDropBehavior(DependencyObject elem, IBehavior value) {
			elem.SetValue(DropBehaviorProperty, value);
		}
		
		private static void DropBehaviorChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e) {
			FrameworkElement fe = (FrameworkElement)dependencyObject;
			IBehavior oldValue = (IBehavior)e.OldValue;
			IBehavior newValue = (IBehavior)e.NewValue;
			if (oldValue == null && newValue != null) {
				// hook-up events
				fe.DragOver += Element_DragOver;
				fe.Drop += Element_Drop;
			} else if (oldValue != null && newValue == null) {
				// unhook events
				fe.DragOver -= Element_DragOver;
				fe.Drop -= Element_Drop;
			}
		}


		/// <summary>
		/// Effects is left as WPF proposed when the behavior accepts the data. It is forced to None
		/// when there is no behavior or CanExecute returns false. Marking the event handled keeps
		/// ancestors from overriding the result.
		/// </summary>
		private static void Element_DragOver(object sender, DragEventArgs e) {
			FrameworkElement feDest = (FrameworkElement)sender;
			IBehavior behavior = GetDropBehavior(feDest);
			if ( behavior == null || !behavior.CanExecute(e.Data) ) {
				e.Effects = DragDropEffects.None;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Execute is called without rechecking CanExecute.
		/// </summary>
		private static void Element_Drop(object sender, DragEventArgs e) {
			FrameworkElement feDest = (FrameworkElement)sender;
			IBehavior behavior = GetDropBehavior(feDest);
			if (null != behavior) {
				behavior.Execute(e.Data);
			}
			e.Handled = true;
		}



		/// <summary>
		/// Shared by all drag-source elements and set by the preview mouse handlers above.
		/// </summary>
		private static bool s_bClicked = false;
	}
}
