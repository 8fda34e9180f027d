using System.Windows;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// A display monitor, found from a window's placement; its bounds are in device pixels.
	/// </summary>
	public sealed class Screen
	{
		/// <summary>
		/// Gets the monitor that holds most of the placement's normal (restored) bounds.
		/// </summary>
		public static Screen FromWindowPlacement(WindowPlacement placement)
		{
			return new Screen(System.Windows.Forms.Screen.FromRectangle(new System.Drawing.Rectangle(placement.NormalLeft, placement.NormalTop, placement.NormalWidth, placement.NormalHeight)));
		}

		/// <summary>
		/// Gets the monitor's bounds in device pixels.
		/// </summary>
		public Rect NativeBounds
		{
			get { return new Rect(m_screen.Bounds.X, m_screen.Bounds.Y, m_screen.Bounds.Width, m_screen.Bounds.Height); }
		}

		private Screen(System.Windows.Forms.Screen screen)
		{
			m_screen = screen;
		}

		readonly System.Windows.Forms.Screen m_screen;
	}
}
