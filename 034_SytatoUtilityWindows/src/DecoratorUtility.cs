/*
 * Lets a Decorator show a replacement child in place of its own and later put the earlier child
 * back. ChildWhenLoaded swaps its value in through the policy's Loaded handler. ChildWhenVisible
 * swaps its value in only while the decorator reports both IsLoaded and IsVisible, and it follows
 * IsVisibleChanged to stay in step. For each mode, the Loaded and Unloaded handlers go to a
 * LoadedElementPolicy, and changes to the property call that policy's Attach, Detach or Reload.
 * The displaced child is kept in private attached properties on the same decorator, so each
 * decorator carries its own swap state.
 */
namespace Sytato.Utility.Windows
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	[Obsolete("Use WhenVisible.")]
	public static class DecoratorUtility
	{
		/// <summary>
		/// Its change callback decides whether the decorator's policy attaches, detaches or
		/// reloads.
		/// </summary>
		public static readonly DependencyProperty ChildWhenLoadedProperty = DependencyPropertyUtility.RegisterAttached<UIElement, Decorator>(
			typeof(DecoratorUtility), "ChildWhenLoaded", null, DecoratorUtility_ChildWhenLoadedChanged);

		public static UIElement GetChildWhenLoaded(DependencyObject d)
		{
			return (UIElement) d.GetValue(ChildWhenLoadedProperty);
		}

		public static void SetChildWhenLoaded(DependencyObject d, UIElement value)
		{
			d.SetValue(ChildWhenLoadedProperty, value);
		}

		/// <summary>
		/// Stores the current child in ChildWhenUnloaded before replacing it, so the Unloaded
		/// handler can put it back. A null ChildWhenLoaded value leaves the decorator empty.
		/// </summary>
		private static void ChildWhenLoadedDecorator_Loaded(Decorator decorator)
		{
			decorator.SetValue(ChildWhenUnloadedProperty, decorator.Child);
			var child = (UIElement)decorator.GetValue(ChildWhenLoadedProperty);
			decorator.Child = child;
			if (child != null)
			{
				// UpdateLayout measures and arranges the newly inserted child at once instead of
				// waiting for the next layout pass.
				child.UpdateLayout();
			}
		}

		private static void ChildWhenLoadedDecorator_Unloaded(Decorator decorator)
		{
			var child = (UIElement) decorator.GetValue(ChildWhenUnloadedProperty);
			// Clearing returns the slot to its null default, so the decorator no longer references
			// the restored child.
			decorator.ClearValue(ChildWhenUnloadedProperty);
			decorator.Child = child;
			if (child != null)
			{
				child.UpdateLayout();
			}
		}

		/// <summary>
		/// A change from null to a value attaches the policy, from a value to null detaches it, and
		/// from one value to another reloads it.
		/// </summary>
		private static void DecoratorUtility_ChildWhenLoadedChanged(Decorator decorator, UIElement elemOld, UIElement elemNew)
		{
			if (elemOld == null)
			{
				ChildWhenLoadedDecoratorPolicy.Attach(decorator);
			}
			else if (elemNew == null)
			{
				ChildWhenLoadedDecoratorPolicy.Detach(decorator);
			}
			else
			{
				ChildWhenLoadedDecoratorPolicy.Reload(decorator);
			}
		}

		private static readonly DependencyProperty ChildWhenUnloadedProperty = DependencyPropertyUtility.RegisterAttached<UIElement, Decorator>(
			typeof(DecoratorUtility), "ChildWhenUnloaded", null);

		private static readonly LoadedElementPolicy<Decorator> ChildWhenLoadedDecoratorPolicy = new LoadedElementPolicy<Decorator>(
			ChildWhenLoadedDecorator_Loaded, ChildWhenLoadedDecorator_Unloaded);

		#region ChildWhenVisibleDecorator

		public static readonly DependencyProperty ChildWhenVisibleProperty = DependencyPropertyUtility.RegisterAttached<UIElement, Decorator>(
			typeof(DecoratorUtility), "ChildWhenVisible", null, DecoratorUtility_ChildWhenVisibleChanged);

		public static UIElement GetChildWhenVisible(DependencyObject d)
		{
			return (UIElement)d.GetValue(ChildWhenVisibleProperty);
		}

		public static void SetChildWhenVisible(DependencyObject d, UIElement value)
		{
			d.SetValue(ChildWhenVisibleProperty, value);
		}

		/// <summary>
		/// Subscribes first so that later visibility changes keep the child in step. The immediate
		/// update covers a decorator that is already visible.
		/// </summary>
		private static void ChildWhenVisibleDecorator_Loaded(Decorator decorator)
		{
			decorator.IsVisibleChanged += ChildWhenVisibleDecorator_IsVisibleChanged;
			UpdateChildWhenVisibleDecorator(decorator);
		}

		/// <summary>
		/// After unsubscribing, the original child is restored, even when the policy detaches or
		/// reloads while the decorator is still loaded.
		/// </summary>
		private static void ChildWhenVisibleDecorator_Unloaded(Decorator decorator)
		{
			decorator.IsVisibleChanged -= ChildWhenVisibleDecorator_IsVisibleChanged;
			RestoreChildWhenVisibleDecorator(decorator);
		}

		private static void ChildWhenVisibleDecorator_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			UpdateChildWhenVisibleDecorator((Decorator)sender);
		}

		/// <summary>
		/// Example: a decorator holding A, with ChildWhenVisible set to B, becomes visible. A is
		/// stored as collapsed, B is recorded as shown, and B becomes the child. When the decorator
		/// turns invisible or unloads, the restore path finds B still in place and puts A back.
		/// </summary>
		private static void UpdateChildWhenVisibleDecorator(Decorator decorator)
		{
			var childNew = (UIElement) decorator.GetValue(ChildWhenVisibleProperty);

			if (decorator.IsLoaded && decorator.IsVisible)
			{
				// Skipping when the child already matches keeps a repeated visible notification
				// from overwriting the stored original.
				if (decorator.Child != childNew)
				{
					decorator.SetValue(ChildWhenCollapsedProperty, decorator.Child);
					decorator.SetValue(ChildWhenVisibleShownProperty, childNew);
					decorator.Child = childNew;
					if (childNew != null)
					{
						childNew.UpdateLayout();
					}
				}
			}
			else
			{
				RestoreChildWhenVisibleDecorator(decorator);
			}
		}

		private static void RestoreChildWhenVisibleDecorator(Decorator decorator)
		{
			var childOld = (UIElement)decorator.GetValue(ChildWhenCollapsedProperty);

			// A child is swapped back only if it still equals the recorded shown one. If other
			// code has replaced the child in the meantime, it is left alone and the stored values
			// are kept.
			if (decorator.Child == (UIElement)decorator.GetValue(ChildWhenVisibleShownProperty))
			{
				decorator.ClearValue(ChildWhenCollapsedProperty);
				decorator.ClearValue(ChildWhenVisibleShownProperty);
				decorator.Child = childOld;
				if (childOld != null)
				{
					childOld.UpdateLayout();
				}
			}
		}

		private static void DecoratorUtility_ChildWhenVisibleChanged(Decorator decorator, UIElement elemOld, UIElement elemNew)
		{
			if (elemOld == null)
			{
				ChildWhenVisibleDecoratorPolicy.Attach(decorator);
			}
			else if (elemNew == null)
			{
				ChildWhenVisibleDecoratorPolicy.Detach(decorator);
			}
			else
			{
				ChildWhenVisibleDecoratorPolicy.Reload(decorator);
			}
		}

		/// <summary>
		/// Holds the child to restore; ChildWhenVisibleShown holds the child this code put in,
		/// which the restore check compares against.
		/// </summary>
		private static readonly DependencyProperty ChildWhenCollapsedProperty = DependencyPropertyUtility.RegisterAttached<UIElement, Decorator>(
			typeof(DecoratorUtility), "ChildWhenCollapsed", null);

		private static readonly DependencyProperty ChildWhenVisibleShownProperty = DependencyPropertyUtility.RegisterAttached<UIElement, Decorator>(
			typeof(DecoratorUtility), "ChildWhenVisibleShown", null);

		private static readonly LoadedElementPolicy<Decorator> ChildWhenVisibleDecoratorPolicy = new LoadedElementPolicy<Decorator>(
			ChildWhenVisibleDecorator_Loaded, ChildWhenVisibleDecorator_Unloaded);

		#endregion
	}
}
