/*
 * A TextBox whose default style is looked up under its own type key instead of TextBox's.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls
{
	public class SubtleTextBox : TextBox
	{
		static SubtleTextBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SubtleTextBox), new FrameworkPropertyMetadata(typeof(SubtleTextBox)));
		}
	}
}
