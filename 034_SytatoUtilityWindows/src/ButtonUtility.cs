using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// ButtonUtility DependencyProperties
	/// </summary>
	public static class ButtonUtility
	{
		/// <summary>
		/// Helps prevent a button from generating "Click" events from multiple fast clicks.
		/// </summary>
		/// <remarks>
		///      This is not always true -- sometimes the more buttons you add,
		///      the more solid this property becomes, but often it still allows fast
		///      clicks to flow-through. However, even in these cases, this flow-
		///      through is a lot better than when not using this property.
		/// </remarks>
		public static readonly DependencyProperty IgnoreDoubleClickProperty =
			DependencyPropertyUtility.RegisterAttached<bool, Button>(typeof(ButtonUtility), "IgnoreDoubleClick", false, IgnoreDoubleClickChanged);

		/// <summary>
		/// Gets the IgnoreDoubleClick DependencyProperty
		/// </summary>
		public static bool GetIgnoreDoubleClick(Button dependencyObject)
		{
			return (bool)dependencyObject.GetValue(IgnoreDoubleClickProperty);
		}

		/// <summary>
		/// Sets the IgnoreDoubleClick DependencyProperty
		/// </summary>
		public static void SetIgnoreDoubleClick(Button dependencyObject, bool bIgnore)
		{
			dependencyObject.SetValue(IgnoreDoubleClickProperty, bIgnore);
		}

		/// <summary>
		/// Private handler for IgnoreDoubleClick.
		/// </summary>
		private static void IgnoreDoubleClickChanged(Button target, bool bOldIgnore, bool bNewIgnore)
		{
			// Unhooking before hooking keeps the handler attached at most once when the property
			// is set to true repeatedly.
			if (bOldIgnore)
				target.PreviewMouseLeftButtonDown -= Button_PreviewMouseLeftButtonDown;
			if (bNewIgnore)
				target.PreviewMouseLeftButtonDown += Button_PreviewMouseLeftButtonDown;
		}

		/// <summary>
		/// Private handler for PreviewMouseLeftButtonDown, as used by IgnoreDoubleClick.
		/// </summary>
		private static void Button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The preview handler swallows the second and later presses of a multi-click before
			// the button sees them, so only the first press can raise Click.
			if (e.ClickCount > 1)
				e.Handled = true;
		}

		/// <summary>
		/// Gets/Sets the LaunchDefaultBrowserUriProperty attached DependencyProperty
		/// </summary>
		public static readonly DependencyProperty LaunchDefaultBrowserUriProperty =
			DependencyPropertyUtility.RegisterAttached<Uri, Button>(typeof(ButtonUtility), "LaunchDefaultBrowserUri", null, LaunchDefaultBrowserUriChanged);

		/// <summary>
		/// Gets/Sets the LaunchDefaultBrowserUriProperty attached DependencyProperty value
		/// </summary>
		public static Uri GetLaunchDefaultBrowserUri(DependencyObject dependencyObject)
		{
			return (Uri)dependencyObject.GetValue(LaunchDefaultBrowserUriProperty);
		}
		/// <summary>
		/// Gets/Sets the LaunchDefaultBrowserUriProperty attached DependencyProperty value
		/// </summary>
		public static void SetLaunchDefaultBrowserUri(DependencyObject dependencyObject, Uri value)
		{
			dependencyObject.SetValue(LaunchDefaultBrowserUriProperty, value);
		}

		/// <summary>
		/// Private attached property changed handler for LaunchDefaultBrowserUriProperty
		/// </summary>
		private static void LaunchDefaultBrowserUriChanged(Button target, Uri oldValue, Uri newValue)
		{
			// Handlers are added only on the null to non-null change and removed only on the
			// reverse, so changing one URI to another keeps a single subscription and reads the
			// new value at click time.
			if (oldValue == null && newValue != null)
			{
				target.KeyDown += LaunchDefaultBrowserUri_KeyDown;
				target.Click += LaunchDefaultBrowserUri_Click;
			}
			if (oldValue != null && newValue == null)
			{
				target.KeyDown -= LaunchDefaultBrowserUri_KeyDown;
				target.Click -= LaunchDefaultBrowserUri_Click;
			}
		}

		static void LaunchDefaultBrowserUri_KeyDown(object sender, KeyEventArgs e)
		{
			var dependencyObject = (Button)sender;
			// Return and Space open the link directly and the event is marked handled.
			if (e.Key == Key.Return || e.Key == Key.Space)
			{
				HyperlinkUtility.LaunchDefaultBrowser(GetLaunchDefaultBrowserUri(dependencyObject));
				e.Handled = true;
			}
		}

		static void LaunchDefaultBrowserUri_Click(object sender, RoutedEventArgs e)
		{
			HyperlinkUtility.LaunchDefaultBrowser(GetLaunchDefaultBrowserUri((Button)sender));
			// Marking Click handled stops it bubbling to parents once the browser has been
			// launched.
			e.Handled = true;
		}

		/// <summary>
		/// Ensure a button is clicked.
		/// </summary>
		public static void Click(ButtonBase button)
		{
			// Clicking through the automation Invoke pattern runs the same path as a user click,
			// including Command execution; it assumes the peer supports Invoke, otherwise the cast
			// result is null and the call throws.
			AutomationPeer buttonAutomationPeer = UIElementAutomationPeer.CreatePeerForElement(button);
			((IInvokeProvider)buttonAutomationPeer.GetPattern(PatternInterface.Invoke)).Invoke();
		}

		#region LeftMouseButtonDoubleClickCommandProperty
		/// <summary>
		/// Identifies the LeftMouseButtonDoubleClickCommand attached dependency property.
		/// </summary>
		public static readonly DependencyProperty LeftMouseButtonDoubleClickCommandProperty =
			DependencyPropertyUtility.RegisterAttached<ICommand, Button>(typeof(ButtonUtility), "LeftMouseButtonDoubleClickCommand", null, LeftMouseButtonDoubleClickCommandChanged);

		/// <summary>
		/// Gets the value of the LeftMouseButtonDoubleClickCommand attached dependency property on the specified element.
		/// </summary>
		public static ICommand GetLeftMouseButtonDoubleClickCommand(Button dependencyObject)
		{
			return (ICommand)dependencyObject.GetValue(LeftMouseButtonDoubleClickCommandProperty);
		}

		/// <summary>
		/// Sets the value of the LeftMouseButtonDoubleClickCommand attached dependency property on the specified element.
		/// </summary>
		public static void SetLeftMouseButtonDoubleClickCommand(Button dependencyObject, ICommand command)
		{
			dependencyObject.SetValue(LeftMouseButtonDoubleClickCommandProperty, command);
		}

		private static void LeftMouseButtonDoubleClickCommandChanged(Button target, ICommand oldCommand, ICommand newCommand)
		{
			// Subscribes only on the null to non-null change so reassigning a command never adds a
			// second handler.
			if (oldCommand == null && newCommand != null)
				target.MouseDoubleClick += Button_MouseDoubleClick;
			if (oldCommand != null && newCommand == null)
				target.MouseDoubleClick -= Button_MouseDoubleClick;
		}

		private static void Button_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// MouseDoubleClick is raised for any button, so only a left double-click runs the
			// command.
			if (e.ChangedButton == MouseButton.Left)
			{
				var dependencyObject = (Button)sender;
				ICommand command = GetLeftMouseButtonDoubleClickCommand(dependencyObject);
				// The handler exists only while a command is set, so a null command here breaks
				// that rule.
				Verify.IsNotNull(command);
				CommandUtility.ExecuteCommand(sender as DependencyObject, command, GetLeftMouseButtonDoubleClickCommandParameter(dependencyObject), null);
			}
		}
		#endregion

		#region RightMouseButtonDownCommandProperty
		/// <summary>
		/// Identifies the RightMouseButtonDownCommand attached dependency property.
		/// </summary>
		public static readonly DependencyProperty RightMouseButtonDownCommandProperty =
			DependencyPropertyUtility.RegisterAttached<ICommand, Button>(typeof(ButtonUtility), "RightMouseButtonDownCommand", null, RightMouseButtonDownCommandChanged);

		/// <summary>
		/// Gets the value of the RightMouseButtonDownCommand attached dependency property on the specified element.
		/// </summary>
		public static ICommand GetRightMouseButtonDownCommand(Button dependencyObject)
		{
			return (ICommand)dependencyObject.GetValue(RightMouseButtonDownCommandProperty);
		}

		/// <summary>
		/// Sets the value of the RightMouseButtonDownCommand attached dependency property on the specified element.
		/// </summary>
		public static void SetRightMouseButtonDownCommand(Button dependencyObject, ICommand command)
		{
			dependencyObject.SetValue(RightMouseButtonDownCommandProperty, command);
		}

		private static void RightMouseButtonDownCommandChanged(Button target, ICommand oldCommand, ICommand newCommand)
		{
			// Same add-once, remove-on-clear rule as the double-click command.
			if (oldCommand == null && newCommand != null)
				target.MouseRightButtonDown += Button_MouseRightButtonDown;
			if (oldCommand != null && newCommand == null)
				target.MouseRightButtonDown -= Button_MouseRightButtonDown;
		}

		private static void Button_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			var dependencyObject = (Button)sender;
			ICommand command = GetRightMouseButtonDownCommand(dependencyObject);
			Verify.IsNotNull(command);
			CommandUtility.ExecuteCommand(sender as DependencyObject, command, GetRightMouseButtonDownCommandParameter(dependencyObject), null);
		}
		#endregion

		#region LeftMouseButtonDoubleClickCommandParameterProperty
		/// <summary>
		/// Identifies the LeftMouseButtonDoubleClickCommandParameter attached dependency property.
		/// </summary>
		public static readonly DependencyProperty LeftMouseButtonDoubleClickCommandParameterProperty =
			DependencyPropertyUtility.RegisterAttached<object, Button>(typeof(ButtonUtility), "LeftMouseButtonDoubleClickCommandParameter", null);

		/// <summary>
		/// Gets the value of the LeftMouseButtonDoubleClickCommandParameter attached dependency property on the specified element.
		/// </summary>
		public static object GetLeftMouseButtonDoubleClickCommandParameter(Button dependencyObject)
		{
			return dependencyObject.GetValue(LeftMouseButtonDoubleClickCommandParameterProperty);
		}

		/// <summary>
		/// Sets the value of the LeftMouseButtonDoubleClickCommandParameter attached dependency property on the specified element.
		/// </summary>
		public static void SetLeftMouseButtonDoubleClickCommandParameter(Button dependencyObject, object commandParameter)
		{
			dependencyObject.SetValue(LeftMouseButtonDoubleClickCommandParameterProperty, commandParameter);
		}
		#endregion

		#region RightMouseButtonDownCommandParameterProperty
		/// <summary>
		/// Identifies the RightMouseButtonDownCommandParameter attached dependency property.
		/// </summary>
		public static readonly DependencyProperty RightMouseButtonDownCommandParameterProperty =
			DependencyPropertyUtility.RegisterAttached<object, Button>(typeof(ButtonUtility), "RightMouseButtonDownCommandParameter", null);

		/// <summary>
		/// Gets the value of the RightMouseButtonDownCommandParameter attached dependency property on the specified element.
		/// </summary>
		public static object GetRightMouseButtonDownCommandParameter(Button dependencyObject)
		{
			return dependencyObject.GetValue(RightMouseButtonDownCommandParameterProperty);
		}

		/// <summary>
		/// Sets the value of the RightMouseButtonDownCommandParameter attached dependency property on the specified element.
		/// </summary>
		public static void SetRightMouseButtonDownCommandParameter(Button dependencyObject, object commandParameter)
		{
			dependencyObject.SetValue(RightMouseButtonDownCommandParameterProperty, commandParameter);
		}
		#endregion
	}
}
