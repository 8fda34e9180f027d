/*
 * Attached string property that turns rich text into an element's tooltip. Setting
 * RestructuredTextToolTip runs the change callback. The callback restructures the string through
 * RichTextToolTipUtility, converts the result into the inlines of a new TextBlock and assigns that
 * block as the element's ToolTip. A null or empty string clears the tooltip instead.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Sytato.DigitalLibrary.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Controls
{
	public static class ToolTipTextUtility
	{
		public static readonly DependencyProperty RestructuredTextToolTipProperty = DependencyPropertyUtility.RegisterAttached<string, UIElement>(typeof(ToolTipTextUtility), "RestructuredTextToolTip", "", RestructuredTextToolTipChanged);

		public static string GetRestructuredTextToolTip(DependencyObject obj)
		{
			return (string)obj.GetValue(RestructuredTextToolTipProperty);
		}

		public static void SetRestructuredTextToolTip(DependencyObject obj, string value)
		{
			obj.SetValue(RestructuredTextToolTipProperty, value);
		}

		private static void RestructuredTextToolTipChanged(DependencyObject d, string strOldValue, string strNewValue)
		{

			FrameworkElement element = (FrameworkElement)d;
			if (!strNewValue.IsNullOrEmpty())
			{
				TextBlock block = new TextBlock();
				RichTextToTextElements.Convert(RichTextToolTipUtility.RestructureTextToolTip(strNewValue), block.Inlines);
				element.ToolTip = block;
			}
			else
			{
				// ClearValue removes the local value instead of storing null, so a tooltip coming
				// from a style or binding can apply again.
				element.ClearValue(FrameworkElement.ToolTipProperty);
			}
		}
	}
}
