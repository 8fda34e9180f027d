using System;
using System.Xml;

namespace Sytato.Utility.WikiParser.PageWriters
{
	/// <summary>
	/// Writes elements, attributes and escaped text to an XmlWriter. An element with nothing
	/// written into it ends as an empty element; writing empty text makes it end with a full end
	/// tag.
	/// </summary>
	public class SimpleMarkupWriter
	{
		public SimpleMarkupWriter(XmlWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException(nameof(writer));
			m_writer = writer;
		}

		public void WriteStartElement(string strName)
		{
			m_writer.WriteStartElement(strName);
		}

		public void WriteStartElement(string strName, string strAttributeName, string strAttributeValue)
		{
			m_writer.WriteStartElement(strName);
			m_writer.WriteAttributeString(strAttributeName, strAttributeValue);
		}

		public void WriteText(string strText)
		{
			m_writer.WriteString(strText);
		}

		public void WriteEndElement()
		{
			m_writer.WriteEndElement();
		}

		readonly XmlWriter m_writer;
	}
}
