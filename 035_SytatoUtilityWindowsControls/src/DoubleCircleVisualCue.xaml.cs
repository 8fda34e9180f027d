/*
 * A VisualCue created at a given point, with its appearance defined by the matching XAML.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// Interaction logic for DoubleCircleVisualCue.xaml
	/// </summary>
	public partial class DoubleCircleVisualCue : VisualCue
	{
		public DoubleCircleVisualCue(Point pt)
			: base(pt)
		{
			InitializeComponent();
		}
	}
}
