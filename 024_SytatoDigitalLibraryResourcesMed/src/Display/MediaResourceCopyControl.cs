using System.Windows;
using System.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	/// <summary>
	/// Holds a media item's element at its own size, for copying or sending it on.
	/// </summary>
	internal sealed class MediaResourceCopyControl : Border
	{
		public MediaResourceCopyControl(FrameworkElement element)
		{
			Child = element;
			Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			Arrange(new Rect(DesiredSize));
			UpdateLayout();
		}
	}
}
