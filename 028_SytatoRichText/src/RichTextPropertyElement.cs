using System.Threading;

namespace Sytato.RichText
{
	/// <summary>
	/// Base class of the elements whose formatting properties are registered with
	/// <see cref="RegisterValueProperty{T}"/> or <see cref="RegisterReferenceProperty{T}"/>.
	/// </summary>
	/// <remarks>Only the properties that are set take room: the values are kept in a linked list
	/// keyed by property id. An unset property reads as null.</remarks>
	public abstract class RichTextPropertyElement : RichTextElement
	{
		/// <summary>
		/// Always <b>false</b>; only <see cref="RichTextEndElement"/> is an end element.
		/// </summary>
		public sealed override bool IsEnd
		{
			get { return false; }
		}

		/// <summary>
		/// Registers a property of a value type, read and written as <c>T?</c>.
		/// </summary>
		protected static RichTextProperty<T?, T> RegisterValueProperty<T>()
			where T : struct
		{
			return new RichTextProperty<T?, T>(Interlocked.Increment(ref s_nLastPropertyId));
		}

		/// <summary>
		/// Registers a property of a reference type.
		/// </summary>
		protected static RichTextProperty<T, T> RegisterReferenceProperty<T>()
			where T : class
		{
			return new RichTextProperty<T, T>(Interlocked.Increment(ref s_nLastPropertyId));
		}

		/// <summary>
		/// Returns the value of a value-type property, or null if it is not set.
		/// </summary>
		protected T? GetValue<T>(RichTextProperty<T?, T> property)
			where T : struct
		{
			var value = FindValue(property.PropertyId) as RichTextPropertyValue<T>;
			return value != null ? value.Value : default(T?);
		}

		/// <summary>
		/// Returns the value of a reference-type property, or null if it is not set.
		/// </summary>
		protected T GetValue<T>(RichTextProperty<T, T> property)
			where T : class
		{
			var value = FindValue(property.PropertyId) as RichTextPropertyValue<T>;
			return value != null ? value.Value : null;
		}

		/// <summary>
		/// Sets a value-type property; null clears it.
		/// </summary>
		protected void SetValue<T>(RichTextProperty<T?, T> property, T? value)
			where T : struct
		{
			if (value.HasValue)
				SetValueCore(property.PropertyId, value.Value);
			else
				ClearValue(property.PropertyId);
		}

		/// <summary>
		/// Sets a reference-type property; null clears it.
		/// </summary>
		protected void SetValue<T>(RichTextProperty<T, T> property, T value)
			where T : class
		{
			if (value != null)
				SetValueCore(property.PropertyId, value);
			else
				ClearValue(property.PropertyId);
		}

		/// <summary>
		/// Clears the property, so that it is no longer set on this element.
		/// </summary>
		protected void ClearValue<TProperty, TData>(RichTextProperty<TProperty, TData> property)
		{
			ClearValue(property.PropertyId);
		}

		/// <summary>
		/// Copies the property from <paramref name="from"/> to <paramref name="to"/> if it is set on
		/// <paramref name="from"/> and not yet set on <paramref name="to"/>.
		/// </summary>
		protected static void InheritProperty<TProperty, TData>(RichTextProperty<TProperty, TData> property, RichTextPropertyElement from, RichTextPropertyElement to)
		{
			var value = from.FindValue(property.PropertyId) as RichTextPropertyValue<TData>;
			if (value != null && to.FindValue(property.PropertyId) == null)
				to.SetValueCore(property.PropertyId, value.Value);
		}

		/// <summary>
		/// Copies the property from <paramref name="from"/> to <paramref name="to"/> if it is set on
		/// <paramref name="from"/>, replacing any value that <paramref name="to"/> has.
		/// </summary>
		protected static void DistributeProperty<TProperty, TData>(RichTextProperty<TProperty, TData> property, RichTextPropertyElement from, RichTextPropertyElement to)
		{
			var value = from.FindValue(property.PropertyId) as RichTextPropertyValue<TData>;
			if (value != null)
				to.SetValueCore(property.PropertyId, value.Value);
		}

		internal RichTextPropertyElement()
		{
		}

		/// <summary>
		/// Copy constructor; each derived level copies its own properties with <see cref="InheritProperty"/>.
		/// </summary>
		internal RichTextPropertyElement(RichTextPropertyElement elem)
			: base(elem)
		{
		}

		private RichTextPropertyValue FindValue(int nPropertyId)
		{
			for (RichTextPropertyValue value = m_firstValue; value != null; value = value.Next)
			{
				if (value.PropertyId == nPropertyId)
					return value;
			}
			return null;
		}

		private void SetValueCore<TData>(int nPropertyId, TData data)
		{
			var value = FindValue(nPropertyId) as RichTextPropertyValue<TData>;
			if (value != null)
				value.Value = data;
			else
				m_firstValue = new RichTextPropertyValue<TData>(nPropertyId, data, m_firstValue);
		}

		private void ClearValue(int nPropertyId)
		{
			RichTextPropertyValue previous = null;
			for (RichTextPropertyValue value = m_firstValue; value != null; previous = value, value = value.Next)
			{
				if (value.PropertyId == nPropertyId)
				{
					if (previous == null)
						m_firstValue = value.Next;
					else
						previous.Next = value.Next;
					return;
				}
			}
		}

		static int s_nLastPropertyId;

		RichTextPropertyValue m_firstValue;
	}
}
