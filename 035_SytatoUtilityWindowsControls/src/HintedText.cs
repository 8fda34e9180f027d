/*
 * Defines an attached string property, HintText, that any DependencyObject can carry, read and
 * written through the static GetHintText and SetHintText accessors.
 */
using System.Windows;

namespace Sytato.Utility.Windows.Controls
{
	public static class HintedText
	{
		public static string GetHintText(DependencyObject d)
		{
			return (string)d.GetValue(HintTextProperty);
		}

		public static void SetHintText(DependencyObject d, string value)
		{
			d.SetValue(HintTextProperty, value);
		}

		public static readonly DependencyProperty HintTextProperty = DependencyPropertyUtility.RegisterAttached<string, DependencyObject>(typeof(HintedText), "HintText", "");
	}
}
