/*
 * Declares a TextBox subclass with no added behavior that overrides DefaultStyleKey, so WPF
 * applies a default style keyed by SubtleTextBox instead of TextBox.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

#endregion

namespace Sytato.Utility.Windows.Controls
{
	public class SubtleTextBox : TextBox
	{
		#region Implementation (static)

		static SubtleTextBox ()
		{
			DefaultStyleKeyProperty.OverrideMetadata (typeof (SubtleTextBox), new FrameworkPropertyMetadata (typeof (SubtleTextBox))) ;
		}

		#endregion

		#region Implementation (instance)

		public SubtleTextBox ()
		{
		}

		#endregion
	}
}
