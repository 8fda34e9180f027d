/*
 * A ScrollBar whose default style is looked up under its own type key instead of ScrollBar's.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Sytato.Utility.Windows.Controls
{
	public class SubtleScrollBar : ScrollBar
	{
		static SubtleScrollBar()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SubtleScrollBar), new FrameworkPropertyMetadata(typeof(SubtleScrollBar)));
		}
	}
}
