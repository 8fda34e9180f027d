/*
 * Defines a CheckOnFocus attached property that makes a RadioButton become checked whenever it
 * receives focus.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows
{
	public static class RadioButtonUtility
	{
		public static bool GetCheckOnFocus(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(CheckOnFocusProperty);
		}

		public static void SetCheckOnFocus(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(CheckOnFocusProperty, value);
		}

		/// <summary>
		/// Acts only when the target is a RadioButton and the new value is true; other elements and
		/// false values are passed over.
		/// </summary>
		private static void CheckOnFocusPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			RadioButton radio = dependencyObject as RadioButton;
			bool bCheckOnFocus = (bool)e.NewValue;
			if (radio != null && bCheckOnFocus)
			{
				// The closure captures this RadioButton, so each GotFocus sets IsChecked on that
				// same button.
				radio.GotFocus += delegate
				{
					radio.IsChecked = true;
				};
			}
		}

		public static readonly DependencyProperty CheckOnFocusProperty =
			DependencyProperty.RegisterAttached("CheckOnFocus", typeof(bool), typeof(RadioButtonUtility),
				new PropertyMetadata(false, CheckOnFocusPropertyChanged));
	}
}
