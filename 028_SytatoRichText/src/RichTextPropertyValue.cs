/*
 * Nodes of a singly linked chain of property values: the untyped base holds the id and the Next
 * link, so nodes of differing value types share one chain.
 */
namespace Sytato.RichText
{
	internal abstract class RichTextPropertyValue
	{
		public RichTextPropertyValue(int propertyId, RichTextPropertyValue next)
		{
			m_propertyId = propertyId;
			Next = next;
		}

		public int PropertyId
		{
			get { return m_propertyId; }
		}

		/// <summary>
		/// Settable, so a node can be relinked after construction.
		/// </summary>
		public RichTextPropertyValue Next { get; set; }

		readonly int m_propertyId;
	}

	internal sealed class RichTextPropertyValue<TValue> : RichTextPropertyValue
	{
		public RichTextPropertyValue(int propertyId, TValue value, RichTextPropertyValue next)
			: base(propertyId, next)
		{
			Value = value;
		}

		public TValue Value { get; set; }
	}
}
