namespace Sytato.Utility
{
	/// <summary>
	/// A value that is set for a scope: <c>using (scoped.SetValue(true)) { … }</c> restores the earlier value when
	/// the scope ends, so scopes nest.
	/// </summary>
	public sealed class Scoped<T>
	{
		public Scoped()
			: this(default(T))
		{
		}

		public Scoped(T value)
		{
			m_value = value;
		}

		/// <summary>
		/// Gets the current value.
		/// </summary>
		public T Value
		{
			get { return m_value; }
		}

		/// <summary>
		/// Sets the value until the returned scope is disposed.
		/// </summary>
		public Scope SetValue(T value)
		{
			T previous = m_value;
			m_value = value;
			return Scope.Create(() => m_value = previous);
		}

		T m_value;
	}
}
