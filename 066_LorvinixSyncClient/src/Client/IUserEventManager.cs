using System;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// Tells sync clients which services have new data (the user-event revisions of the server).
	/// </summary>
	public interface IUserEventManager
	{
		/// <summary>
		/// Raised after each poll of the user events.
		/// </summary>
		event EventHandler<GenericEventArgs<UserEventManagerUpdate>> Updated;

		/// <summary>
		/// Whether the last poll succeeded; null before the first.
		/// </summary>
		bool? LastUpdateSucceeded { get; }

		/// <summary>
		/// The server's current revision of the named event; null if unknown.
		/// </summary>
		Guid? GetEventRevision(string eventName);
	}

	/// <summary>
	/// The result of one poll of the user events.
	/// </summary>
	public sealed class UserEventManagerUpdate
	{
		public UserEventManagerUpdate(ReadOnlyCollection<string> changedEvents)
		{
			ChangedEvents = changedEvents;
		}

		/// <summary>
		/// The names of the events whose revision changed.
		/// </summary>
		public ReadOnlyCollection<string> ChangedEvents { get; }
	}
}
