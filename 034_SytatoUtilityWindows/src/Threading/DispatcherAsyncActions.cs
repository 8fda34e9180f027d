using System.Threading;
using System.Windows.Threading;
using Sytato.Utility.Threading;

namespace Sytato.Utility.Windows.Threading
{
	/// <summary>
	/// <see cref="AsyncAction"/>s that move work to a dispatcher thread.
	/// </summary>
	public static class DispatcherAsyncActions
	{
		/// <summary>
		/// Passes execution to a new background STA thread, the kind of thread on which WPF visuals can be created and
		/// rendered off the interface thread.
		/// </summary>
		public static AsyncAction SwitchToBackgroundDispatcher
		{
			get
			{
				return AsyncActions.SwitchToNewThreadWithInitialization(thread =>
				{
					thread.SetApartmentState(ApartmentState.STA);
					thread.IsBackground = true;
				});
			}
		}
	}
}
