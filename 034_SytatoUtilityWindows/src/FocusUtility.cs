/*
 * Moves keyboard focus to an element whenever the FocusNotifier attached to it raises Notify.
 * Setting the attached property hands the element to a LoadedElementPolicy, whose two callbacks
 * subscribe and unsubscribe a Notify handler that calls Focus on the element. The unsubscribe
 * action is kept in a private attached Scope on the same element, which ties each element to its
 * one live subscription.
 */
using System;
using System.Windows;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Provides DependencyProperty for focus control.
	/// </summary>
	public static class FocusUtility
	{
		#region FocusNotifier DependencyProperty
		public static readonly DependencyProperty FocusNotifierProperty =
			DependencyPropertyUtility.RegisterAttached<FocusNotifier, FrameworkElement>(
				typeof(FocusUtility),
				"FocusNotifier",
				null,
				FocusNotifierChanged);

		/// <summary>
		/// Gets the FocusNotifier DependencyProperty object attached to dependencyObject.
		/// </summary>
		/// <param name="dependencyObject">The element from which to read the attached property.</param>
		/// <returns>The property value for the element.</returns>
		public static FocusNotifier GetFocusNotifier(DependencyObject dependencyObject)
		{
			return (FocusNotifier)dependencyObject.GetValue(FocusNotifierProperty);
		}

		/// <summary>
		/// Sets the FocusNotifier DependencyProperty attached to dependencyObject.
		/// </summary>
		/// <param name="dependencyObject">The element to which to attach the attached property.</param>
		/// <param name="value">The property value to attach to the element.</param>
		public static void SetFocusNotifier(DependencyObject dependencyObject, FocusNotifier value)
		{
			dependencyObject.SetValue(FocusNotifierProperty, value);
		}

		/// <summary>
		/// Detach runs before Attach, so replacing one notifier with another re-registers the
		/// element rather than leaving it attached twice.
		/// </summary>
		private static void FocusNotifierChanged(FrameworkElement target, FocusNotifier oldValue, FocusNotifier newValue)
		{
			if (oldValue != null)
				s_policy.Detach(target);
			if (newValue != null)
				s_policy.Attach(target);
		}

		private static readonly Logger Log = LogManager.GetLogger("FocusUtility");
		#endregion

		#region internal property implementation
		/// <summary>
		/// Holds the Scope whose disposal removes the element's current Notify handler; null means
		/// no handler is subscribed.
		/// </summary>
		private static readonly DependencyProperty FocusNotifierScopeProperty =
			DependencyPropertyUtility.RegisterAttached<Scope, FrameworkElement>(
				typeof(FocusUtility),
				"FocusNotifierScope",
				null);

		private static readonly LoadedElementPolicy<FrameworkElement> s_policy =
			new LoadedElementPolicy<FrameworkElement>(FocusNotifier_ElementLoaded, FocusNotifier_ElementUnloaded);

		private static void FocusNotifier_ElementLoaded(FrameworkElement element)
		{
			AddFocusNotifierHandler(element);
		}

		private static void FocusNotifier_ElementUnloaded(FrameworkElement element)
		{
			RemoveFocusNotifierHandler(element);
		}

		private static void AddFocusNotifierHandler(FrameworkElement element)
		{
			// Removing first keeps at most one handler per element, so repeated loads do not stack
			// subscriptions that would call Focus several times per notification.
			RemoveFocusNotifierHandler(element);

			Log.Debug("Adding handler to {0}", element);
			EventHandler<NotifyEventArgs> handler = (sender, e) => FocusNotifier_FocusRequested(element);
			// The notifier is read once and captured, so the unsubscribe lambda detaches from this
			// same instance even after the property later changes.
			FocusNotifier notifier = GetFocusNotifier(element);
			notifier.Notify += handler;
			SetFocusNotifierScope(element, Scope.Create(() => notifier.Notify -= handler));
		}

		private static void RemoveFocusNotifierHandler(FrameworkElement element)
		{
			Scope scope = GetFocusNotifierScope(element);
			if (scope != null)
			{
				Log.Debug("Removing handler from {0}", element);

				scope.Dispose();
				// Clearing the scope makes a second removal, such as an unload after a detach, do
				// nothing.
				SetFocusNotifierScope(element, null);
			}
		}

		private static Scope GetFocusNotifierScope(DependencyObject dependencyObject)
		{
			return (Scope)dependencyObject.GetValue(FocusNotifierScopeProperty);
		}

		private static void SetFocusNotifierScope(DependencyObject dependencyObject, Scope value)
		{
			dependencyObject.SetValue(FocusNotifierScopeProperty, value);
		}

		private static void FocusNotifier_FocusRequested(FrameworkElement element)
		{
			// A failed Focus is only logged and is not retried.
			bool bSuccess = element.Focus();
			Log.Debug("Attempted to set focus to {0}: Success={1}", element, bSuccess);
		}
		#endregion
	}
}
