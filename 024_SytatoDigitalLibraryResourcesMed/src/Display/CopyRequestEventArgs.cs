using System;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	/// <summary>
	/// Asks the handlers whether the current item can be copied; false unless a handler says so.
	/// </summary>
	public sealed class CopyRequestEventArgs : EventArgs
	{
		public bool CanCopy { get; set; }
	}
}
