using System.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	/// <summary>
	/// The area the full-screen video window shows its video in (its content is the player's view).
	/// </summary>
	public class VideoViewer : ContentControl
	{
	}
}
