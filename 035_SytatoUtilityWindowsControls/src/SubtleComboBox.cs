/*
 * A ComboBox whose default style is looked up under its own type key instead of ComboBox's.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows.Controls
{
	public class SubtleComboBox : ComboBox
	{
		static SubtleComboBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SubtleComboBox), new FrameworkPropertyMetadata(typeof(SubtleComboBox)));
		}
	}
}
