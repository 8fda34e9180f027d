using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Event arguments that hold one value.
	/// </summary>
	public class GenericEventArgs<T> : EventArgs
	{
		public GenericEventArgs(T value)
		{
			m_value = value;
		}

		/// <summary>
		/// The value.
		/// </summary>
		public T Value
		{
			get { return m_value; }
		}

		readonly T m_value;
	}
}
