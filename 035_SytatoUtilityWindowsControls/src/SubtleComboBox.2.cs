/*
 * Declares a ComboBox subclass that adds no behavior but overrides DefaultStyleKey, so WPF looks
 * up a default style keyed by SubtleComboBox rather than ComboBox.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

#endregion

namespace Sytato.Utility.Windows.Controls
{
	public class SubtleComboBox : ComboBox
	{
		#region Implementation (static)

		static SubtleComboBox ()
		{
			DefaultStyleKeyProperty.OverrideMetadata (typeof (SubtleComboBox), new FrameworkPropertyMetadata (typeof (SubtleComboBox))) ;
		}

		#endregion

		#region Implementation (instance)

		public SubtleComboBox ()
		{
		}

		#endregion
	}
}
