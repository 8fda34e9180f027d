/*
 * Defines an attached string property, HintText, that any DependencyObject can carry, read and
 * written through the static GetHintText and SetHintText accessors via GetValue and SetValue.
 */
using System.Windows;

namespace Sytato.Utility.Windows.Controls
{
	public static class HintedText
	{
		#region Data

		public static readonly DependencyProperty HintTextProperty =
			DependencyPropertyUtility.RegisterAttached<string, DependencyObject> (typeof (HintedText), "HintText", "") ;

		#endregion // Data

		#region Implementation (static)

		public static string GetHintText (DependencyObject d)
		{
			return (string) d.GetValue (HintTextProperty) ;
		}

		public static void SetHintText (DependencyObject d, string value)
		{
			d.SetValue (HintTextProperty, value) ;
		}

		#endregion
	}
}
