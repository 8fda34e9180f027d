/*
 * Provides an attached IsScope flag that subscribes an element to AccessKeyManager's
 * access-key-pressed event, passing the new flag value as the add-or-remove choice. While Alt is
 * not held, the element claims the event and names itself as the scope, which keeps Alt-less
 * access keys within that element.
 */
using System.Windows;
using System.Windows.Input;

namespace Sytato.Utility.Windows
{
	public static class AccessKeyUtility
	{
		public static readonly DependencyProperty IsScopeProperty = DependencyPropertyUtility.RegisterAttached<bool, DependencyObject>(typeof(AccessKeyUtility), "IsScope", valueDefault: false, fnPropertyChanged: AccessKeyUtility_IsScopeChanged);

		public static bool GetIsScope(DependencyObject d)
		{
			return (bool)d.GetValue(IsScopeProperty);
		}

		public static void SetIsScope(DependencyObject d, bool value)
		{
			d.SetValue(IsScopeProperty, value);
		}

		static void AccessKeyUtility_IsScopeChanged(DependencyObject d, bool bOld, bool bNew)
		{
			ElementUtility.AddOrRemoveHandler(bNew, d, AccessKeyManager.AccessKeyPressedEvent, new AccessKeyPressedEventHandler(IsScopeElement_AccessKeyPressed));
		}

		static void IsScopeElement_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
		{
			// If Alt is not down, handle the forwarded event.
			if(!Keyboard.IsKeyDown(Key.LeftAlt) && !Keyboard.IsKeyDown(Key.RightAlt))
			{
				// Setting Scope to the sender and marking the event handled stops it from
				// travelling further up the tree.
				e.Scope = sender;
				e.Handled = true;
			}
		}
	}
}
