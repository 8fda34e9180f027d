using System.Xml;

namespace Sytato.RichText
{
	/// <summary>
	/// Writes the attributes of a rich text element to an <see cref="XmlWriter"/>.
	/// </summary>
	public sealed class RichTextAttributeWriter
	{
		/// <summary>
		/// Wraps a writer whose current element is still open for attributes.
		/// </summary>
		public RichTextAttributeWriter(XmlWriter writer)
		{
			m_writer = writer;
		}

		/// <summary>
		/// Writes the attribute; a null value writes nothing, so an unset property reads back as unset.
		/// </summary>
		public void WriteAttribute(string strName, string strValue)
		{
			if (strValue != null)
				m_writer.WriteAttributeString(strName, strValue);
		}

		readonly XmlWriter m_writer;
	}
}
