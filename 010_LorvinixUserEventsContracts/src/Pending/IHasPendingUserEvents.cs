using System;

namespace Lorvinix.UserEvents.Contracts.Pending
{
	/// <summary>
	/// Implemented by objects that have pending user events to raise.
	/// </summary>
	public interface IHasPendingUserEvents
	{
		// Public Methods......................................................
		/// <summary>
		/// Called by the sync service to obtain details about the pending
		/// user events that this object wants to raise eventually.
		/// </summary>
		PendingUserEvents GetPendingUserEvents();

		// Public Events.......................................................
		/// <summary>
		/// Raised when pending user events change - from being available to
		/// not available, and vise-versa.
		/// </summary>
		event EventHandler PendingUserEventsChanged;
	}
}
