using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Null-safe helpers for raising events.
	/// </summary>
	public static class EventHandlerUtility
	{
		/// <summary>
		/// Raises the event with empty arguments, if it has handlers.
		/// </summary>
		public static void Raise(this EventHandler handler, object sender)
		{
			if (handler != null)
				handler(sender, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the event with the arguments, if it has handlers.
		/// </summary>
		public static void Raise(this EventHandler handler, object sender, EventArgs e)
		{
			if (handler != null)
				handler(sender, e);
		}

		/// <summary>
		/// Raises the event with the arguments, if it has handlers.
		/// </summary>
		public static void Raise<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs e)
			where TEventArgs : EventArgs
		{
			if (handler != null)
				handler(sender, e);
		}

		/// <summary>
		/// Converts a handler to another delegate type with the same signature (e.g. an event's own handler type).
		/// </summary>
		public static Delegate Cast(this Delegate handler, Type delegateType)
		{
			if (handler == null)
				return null;
			return Delegate.Combine(Array.ConvertAll(handler.GetInvocationList(), x => Delegate.CreateDelegate(delegateType, x.Target, x.Method)));
		}

		/// <summary>
		/// Raises the event with arguments that hold the value, if it has handlers.
		/// </summary>
		public static void Raise<T>(this EventHandler<GenericEventArgs<T>> handler, object sender, T value)
		{
			if (handler != null)
				handler(sender, new GenericEventArgs<T>(value));
		}
	}
}
