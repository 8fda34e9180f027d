/*
 * Adapts delegates to IBehavior. Behavior holds a parameterless action and predicate. Behavior<T>
 * holds typed ones. Either one gets a predicate that always returns true when none is given.
 * BehaviorUtility.TryExecute calls Execute only when CanExecute returns true and reports whether
 * it ran.
 */
using System;

namespace Sytato.Utility.Windows
{
	[ObjectiveCVisible]
	public sealed class Behavior : IBehavior
	{
		#region Constructors
		
		/// <summary>
		/// With no predicate given, CanExecute always returns true.
		/// </summary>
		public Behavior(Action fnExecute) :
			this(fnExecute, CanAlwaysExecute)
		{ }

		public Behavior(Action fnExecute, Func<bool> fnCanExecute)
		{
			if (fnExecute == null)
				throw new ArgumentNullException("fnExecute");
			if (fnCanExecute == null)
				throw new ArgumentNullException("fnCanExecute");

			m_fnExecute = fnExecute;
			m_fnCanExecute = fnCanExecute;
		}
		#endregion

		#region Methods
		
		private static bool CanAlwaysExecute() { return true; }

		public bool CanExecute() { return m_fnCanExecute(); }

		public void Execute() { m_fnExecute(); }

		bool IBehavior.CanExecute(object parameter)
		{
			// The parameterless form takes no argument, so the interface calls assert that the
			// caller passed null.
			Verify.IsTrue(parameter == null);
			return CanExecute();
		}

		void IBehavior.Execute(object parameter)
		{
			Verify.IsTrue(parameter == null);
			Execute();
		}
		#endregion

		#region Member variables
		private readonly Func<bool> m_fnCanExecute;
		private readonly Action m_fnExecute;
		#endregion
	}

	public sealed class Behavior<T> : IBehavior
	{
		#region Constructors
		
		public Behavior(Action<T> fnExecute) :
			this(fnExecute, CanAlwaysExecute)
		{ }

		public Behavior(Action<T> fnExecute, Func<T, bool> fnCanExecute)
		{
			if (fnExecute == null)
				throw new ArgumentNullException("fnExecute");
			if (fnCanExecute == null)
				throw new ArgumentNullException("fnCanExecute");

			m_fnExecute = fnExecute;
			m_fnCanExecute = fnCanExecute;
		}
		#endregion

		#region Methods
		
		private static bool CanAlwaysExecute(T parameter) { return true; }

		public bool CanExecute(T parameter) { return m_fnCanExecute(parameter); }

		public void Execute(T parameter) { m_fnExecute(parameter); }

		bool IBehavior.CanExecute(object parameter)
		{
			// The cast throws if the object is not a T. For a value-type T, a null parameter also
			// throws, because null cannot be unboxed.
			return CanExecute((T)parameter);
		}

		void IBehavior.Execute(object parameter)
		{
			Execute((T)parameter);
		}
		#endregion

		#region Member variables
		private readonly Func<T, bool> m_fnCanExecute;
		private readonly Action<T> m_fnExecute;
		#endregion
	}

	[ObjectiveCVisible]
	public static class BehaviorUtility
	{
		/// <summary>Execute the behavior given the parameter, if it is possible.</summary>
		/// <returns>true if the behavior was executed.</returns>
		public static bool TryExecute(this IBehavior behavior, object parameter)
		{
			// CanExecute and Execute are separate calls, so state can change between them.
			if (behavior.CanExecute(parameter))
			{
				behavior.Execute(parameter);
				return true;
			}

			return false;
		}
		/// <summary>Execute the behavior, if it is possible.</summary>
		/// <returns>true if the behavior was executed.</returns>
		public static bool TryExecute(this IBehavior behavior)
		{
			return TryExecute(behavior, null);
		}
	}
}
