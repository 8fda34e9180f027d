using System;
using System.Windows;
using System.Windows.Threading;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// 	Class to provide a real working eyedropper.
	/// 	http://msdn.microsoft.com/en-us/library/aa969767.aspx
	/// </summary>
	public sealed class EyeDropper
	{
		readonly DispatcherTimer m_timer;

		/// <summary>
		/// Occurs when the ColorUnderMouse property changes.
		/// </summary>
		public event EventHandler<GenericEventArgs<Color32>> ColorUnderMouse;
		/// <summary>
		/// Initializes a new instance of <see cref="EyeDropper"/>.
		/// </summary>
		public EyeDropper()
		{
			// The colour is sampled every 100 ms on the dispatcher thread that created this
			// instance. The event fires on every tick, even when the colour has not changed.
			m_timer = new DispatcherTimer
			{
				Interval = TimeSpan.FromMilliseconds(100)
			};
			m_timer.Tick += GetColorUnderMouse;
		}

		/// <summary>
		/// Enables getting the colors under the mouse
		/// </summary>
		public void Enable()
		{
			m_timer.Start();
		}

		/// <summary>
		/// Disables getting the colors under the mouse
		/// </summary>
		public void Disable()
		{
			m_timer.Stop();
		}

		void GetColorUnderMouse(object sender, EventArgs e)
		{
			var color = MouseUtility.GetColorUnderCursor();

			EventHandlerUtility.Raise(ColorUnderMouse, this, color);
		}
	}
}
