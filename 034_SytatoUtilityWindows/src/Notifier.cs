using System;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// An object whose owner raises Notify to tell its listeners (e.g. "take focus now").
	/// </summary>
	public class Notifier
	{
		/// <summary>
		/// Raised by RaiseNotify.
		/// </summary>
		public event EventHandler<NotifyEventArgs> Notify;

		/// <summary>
		/// Raises the Notify event now.
		/// </summary>
		public void RaiseNotify()
		{
			EventHandler<NotifyEventArgs> handler = Notify;
			if (handler != null)
				handler(this, new NotifyEventArgs());
		}
	}
}
