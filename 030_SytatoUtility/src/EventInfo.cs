using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Describes an event of <typeparamref name="TSource"/> by how a handler is added to it and removed from it, so
	/// that a target can subscribe weakly (see <see cref="EventInfoUtility.WeakSubscribe{TSource,TTarget,TEventArgs}"/>).
	/// </summary>
	public sealed class EventInfo<TSource, THandler>
		where TSource : class
		where THandler : class
	{
		/// <summary>
		/// Creates the description from the add and remove actions.
		/// </summary>
		public EventInfo(Action<TSource, THandler> addHandler, Action<TSource, THandler> removeHandler)
		{
			if (addHandler == null)
				throw new ArgumentNullException("addHandler");
			if (removeHandler == null)
				throw new ArgumentNullException("removeHandler");

			m_addHandler = addHandler;
			m_removeHandler = removeHandler;
		}

		/// <summary>
		/// Adds the handler to the source's event.
		/// </summary>
		public void AddHandler(TSource source, THandler handler)
		{
			m_addHandler(source, handler);
		}

		/// <summary>
		/// Removes the handler from the source's event.
		/// </summary>
		public void RemoveHandler(TSource source, THandler handler)
		{
			m_removeHandler(source, handler);
		}

		readonly Action<TSource, THandler> m_addHandler;
		readonly Action<TSource, THandler> m_removeHandler;
	}

	/// <summary>
	/// Weak subscriptions through an <see cref="EventInfo{TSource,THandler}"/>.
	/// </summary>
	public static class EventInfoUtility
	{
		/// <summary>
		/// Subscribes <paramref name="target"/> to the source's event without the source keeping the target alive: each
		/// time the event is raised, the action runs with the target, the sender and the arguments; once the target has
		/// been collected, the handler removes itself.
		/// </summary>
		public static void WeakSubscribe<TSource, TTarget, TEventArgs>(this EventInfo<TSource, EventHandler<TEventArgs>> eventInfo,
			TSource source, TTarget target, Action<TTarget, object, TEventArgs> action)
			where TSource : class
			where TTarget : class
			where TEventArgs : EventArgs
		{
			if (eventInfo == null)
				throw new ArgumentNullException("eventInfo");
			if (source == null)
				throw new ArgumentNullException("source");
			if (target == null)
				throw new ArgumentNullException("target");
			if (action == null)
				throw new ArgumentNullException("action");

			var weakTarget = new WeakReference(target);
			EventHandler<TEventArgs> handler = null;
			handler = (sender, e) =>
			{
				var currentTarget = (TTarget) weakTarget.Target;
				if (currentTarget != null)
					action(currentTarget, sender, e);
				else
					eventInfo.RemoveHandler(source, handler);
			};
			eventInfo.AddHandler(source, handler);
		}
	}
}
