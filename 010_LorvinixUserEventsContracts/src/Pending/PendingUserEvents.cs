using System;
using System.Collections.ObjectModel;

namespace Lorvinix.UserEvents.Contracts.Pending
{
	/// <summary>
	/// Provides details for pending user events that the user 
	/// event synchronization service will raise.
	/// </summary>
	public class PendingUserEvents
	{
		// Fields..............................................................
		private readonly ReadOnlyCollection<String> m_eventNames;
		/// <summary>
		/// Holds the user ids passed in; no copy is taken, so it reflects whatever collection the
		/// caller handed over, and may be null.
		/// </summary>
		private readonly ReadOnlyCollection<String> m_userIds;
		/// <summary>
		/// Null when built with the two-argument constructor, which makes Complete do nothing.
		/// </summary>
		private readonly Action<PendingUserEvents> m_onComplete;

		// Constructors........................................................
		public PendingUserEvents(ReadOnlyCollection<String> eventNames, 
			ReadOnlyCollection<String> userIds)
		{
			m_eventNames = eventNames;
			m_userIds = userIds;
		}

		/// <summary>
		/// Use this overload when the sync service must be told the events were handled; the
		/// callback receives this instance.
		/// </summary>
		public PendingUserEvents(ReadOnlyCollection<String> eventNames, 
			ReadOnlyCollection<String> userIds, 
			Action<PendingUserEvents> onComplete)
		{
			m_eventNames = eventNames;
			m_userIds = userIds;
			m_onComplete = onComplete;
		}

		// Public Properties...................................................
		/// <summary>
		/// The collection of event names that were recently raised.
		/// </summary>
		public ReadOnlyCollection<String> EventNames
		{
			get
			{
				return m_eventNames;
			}
		}

		/// <summary>
		/// The collection of user ids that entities that have pending
		/// user events.  
		/// </summary>
		public ReadOnlyCollection<String> UserIds
		{
			get
			{
				return m_userIds;
			}
		}

		/// <summary>
		/// Calls the action on the communication link to complete 
		/// this pending user event transaction.
		/// </summary>
		public virtual void Complete()
		{
			// Without a callback there is nothing to notify, so completing is a harmless no-op.
			if (m_onComplete != null)
			{
				m_onComplete(this);
			}
		}
	}
}
