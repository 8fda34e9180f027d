using System;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Options for attaching a routed-event handler (ElementUtility).
	/// </summary>
	[Flags]
	public enum ElementEventHandlerOptions
	{
		None = 0,

		/// <summary>
		/// The handler is also called for events already marked handled.
		/// </summary>
		HandledEventsToo = 1,
	}
}
