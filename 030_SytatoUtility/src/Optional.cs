/*
 * Wraps a value with a flag saying whether one was given. The default instance has the flag false,
 * while the constructor and the implicit conversion set it even for a null value. Reading Value
 * when empty throws, and equality ignores the stored value of empty instances.
 */
using System;

namespace Sytato.Utility
{
	/// <summary>
	/// A value that may be absent; the default instance has no value. JsonUtility writes it as its bare value.
	/// </summary>
	public struct Optional<T> : IOptional, IEquatable<Optional<T>>
	{
		public Optional(T value)
		{
			m_value = value;
			m_hasValue = true;
		}

		public bool HasValue
		{
			get { return m_hasValue; }
		}

		public T Value
		{
			get
			{
				if (!m_hasValue)
					throw new InvalidOperationException("Optional has no value.");
				return m_value;
			}
		}

		object IOptional.Value
		{
			get { return Value; }
		}

		public static implicit operator Optional<T>(T value)
		{
			return new Optional<T>(value);
		}

		public bool Equals(Optional<T> other)
		{
			return m_hasValue == other.m_hasValue && (!m_hasValue || Equals(m_value, other.m_value));
		}

		public override bool Equals(object obj)
		{
			return obj is Optional<T> && Equals((Optional<T>) obj);
		}

		public override int GetHashCode()
		{
			// An empty instance and one holding null both hash to 0.
			return m_hasValue && m_value != null ? m_value.GetHashCode() : 0;
		}

		public override string ToString()
		{
			return m_hasValue ? Convert.ToString(m_value) : "";
		}

		readonly T m_value;
		readonly bool m_hasValue;
	}
}
