using Sytato.Utility.Logging;
using System.Windows;
using System.Windows.Threading;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Encapsulates a Notifier that is notified during the DispatcherPriority.Loaded
	/// timeframe.
	/// </summary>
	public sealed class FocusNotifier : DispatcherNotifier
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FocusNotifier()
			: base(DispatcherPriority.Loaded)
		{
		}
	}
}
