namespace Sytato.RichText
{
	/// <summary>
	/// Contains information to get and set a property in <see cref="RichTextPropertyElement" />.
	/// </summary>
	/// <typeparam name="TProperty">Type of the property as returned by the getter.</typeparam>
	/// <typeparam name="TData">Type of the property in the data dictionary.</typeparam>
	public sealed class RichTextProperty<TProperty, TData>
	{
		/// <summary>
		/// Only this assembly creates instances, and the id is fixed from construction on.
		/// </summary>
		internal RichTextProperty(int propertyId)
		{
			m_propertyId = propertyId;
		}

		internal int PropertyId
		{
			get { return m_propertyId; }
		}

		private readonly int m_propertyId;
	}
}
