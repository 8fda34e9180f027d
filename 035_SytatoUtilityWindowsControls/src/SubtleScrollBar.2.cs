/*
 * Declares a ScrollBar subclass with no added behavior that overrides DefaultStyleKey, so WPF
 * applies a default style keyed by SubtleScrollBar instead of ScrollBar.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

#endregion

namespace Sytato.Utility.Windows.Controls
{
	public class SubtleScrollBar : ScrollBar
	{
		#region Implementation (static)

		static SubtleScrollBar ()
		{
			DefaultStyleKeyProperty.OverrideMetadata (typeof (SubtleScrollBar), new FrameworkPropertyMetadata (typeof (SubtleScrollBar))) ;
		}

		#endregion

		#region Implementation (instance)

		public SubtleScrollBar ()
		{
		}

		#endregion
	}
}
