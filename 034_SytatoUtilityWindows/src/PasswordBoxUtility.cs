/*
 * Adds attached behaviors to PasswordBox: SupportsHasPassword keeps a read-only HasPassword flag
 * in step with whether the box holds any characters, which bindings can use since Password itself
 * is not a dependency property, and AutoSelectAll selects the whole password whenever the box
 * gains focus by keyboard or mouse.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sytato.Utility.Windows
{
	public static class PasswordBoxUtility
	{
		/// <summary>
		/// The key stays private so only this class can write HasPassword; everyone else reads it
		/// through HasPasswordProperty.
		/// </summary>
		private readonly static DependencyPropertyKey HasPasswordPropertyKey = DependencyPropertyUtility.RegisterAttachedReadOnly<bool, PasswordBox>(typeof(PasswordBoxUtility), "HasPassword", false);
		public readonly static DependencyProperty HasPasswordProperty = HasPasswordPropertyKey.DependencyProperty;

		public readonly static DependencyProperty SupportsHasPasswordProperty =
			DependencyPropertyUtility.RegisterAttached<bool, PasswordBox>(
				typeof(PasswordBoxUtility),
				"SupportsHasPassword",
				false,
				PasswordBoxUtility_SupportsHasPasswordChanged);

		public readonly static DependencyProperty AutoSelectAllProperty =
			DependencyPropertyUtility.RegisterAttached<bool, PasswordBox>(
				typeof(PasswordBoxUtility),
				"AutoSelectAll",
				false,
				PasswordBoxUtility_AutoSelectAllChanged);

		public static bool GetHasPassword(DependencyObject d)
		{
			return (bool)d.GetValue(HasPasswordProperty);
		}

		public static bool GetSupportsHasPassword(DependencyObject d)
		{
			return (bool)d.GetValue(SupportsHasPasswordProperty);
		}

		public static void SetSupportsHasPassword(DependencyObject d, bool value)
		{
			d.SetValue(SupportsHasPasswordProperty, value);
		}

		public static bool GetAutoSelectAll(DependencyObject d)
		{
			return (bool)d.GetValue(AutoSelectAllProperty);
		}

		public static void SetAutoSelectAll(DependencyObject d, bool value)
		{
			d.SetValue(AutoSelectAllProperty, value);
		}

		/// <summary>
		/// HasPassword is only refreshed on the next PasswordChanged, so a box that already holds
		/// text keeps false until edited, and turning the feature off leaves the last value in
		/// place.
		/// </summary>
		private static void PasswordBoxUtility_SupportsHasPasswordChanged(PasswordBox box, bool bOld, bool bNew)
		{
			if (bNew)
				box.PasswordChanged += SupportsHasPasswordPasswordBox_PasswordChanged;
			else
				box.PasswordChanged -= SupportsHasPasswordPasswordBox_PasswordChanged;
		}

		private static void SupportsHasPasswordPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
		{
			PasswordBox passwordBox = (PasswordBox)sender;
			
			// Change the property if the password length is greater than zero
			if (passwordBox.Password.Length > 0)
				passwordBox.SetValue(HasPasswordPropertyKey, true);
			else
				passwordBox.ClearValue(HasPasswordPropertyKey);
		}

		private static void PasswordBoxUtility_AutoSelectAllChanged(PasswordBox passwordBox, bool bOld, bool bNew)
		{
			if (bNew)
			{
				passwordBox.GotFocus += AutoSelectAllPasswordBox_GotFocus;
				passwordBox.PreviewMouseDown += AutoSelectAllPasswordBox_PreviewMouseDown;
			}
			else
			{
				passwordBox.GotFocus -= AutoSelectAllPasswordBox_GotFocus;
				passwordBox.PreviewMouseDown -= AutoSelectAllPasswordBox_PreviewMouseDown;
			}
		}

		private static void AutoSelectAllPasswordBox_GotFocus(object sender, RoutedEventArgs e)
		{
			PasswordBox pwbox = (PasswordBox)sender;
			pwbox.SelectAll();
		}

		/// <summary>
		/// A click on an unfocused box selects all and takes focus itself; marking the event
		/// handled keeps the box's own mouse handling from placing the caret and dropping the
		/// selection, while clicks on an already focused box behave normally.
		/// </summary>
		private static void AutoSelectAllPasswordBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			PasswordBox pwbox = (PasswordBox)sender;
			if (pwbox.Focusable && !pwbox.IsFocused)
			{
				pwbox.SelectAll();
				pwbox.Focus();
				e.Handled = true;
			}
		}
	}
}
