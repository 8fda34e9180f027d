using System.Xml;

namespace Sytato.RichText
{
	/// <summary>
	/// Reads the attributes of the rich text element that an <see cref="XmlReader"/> is positioned on.
	/// </summary>
	public sealed class RichTextAttributeReader
	{
		/// <summary>
		/// Wraps a reader that is positioned on an element; reading attributes leaves it there.
		/// </summary>
		public RichTextAttributeReader(XmlReader reader)
		{
			m_reader = reader;
		}

		/// <summary>
		/// Returns the value of the named attribute, or null if the element does not have it.
		/// </summary>
		public string GetAttribute(string strName)
		{
			return m_reader.GetAttribute(strName);
		}

		/// <summary>
		/// Returns the element's own xml:lang attribute, or null if it has none.
		/// </summary>
		public string GetXmlLang()
		{
			return m_reader.GetAttribute("lang", c_strXmlNamespace);
		}

		const string c_strXmlNamespace = "http://www.w3.org/XML/1998/namespace";

		readonly XmlReader m_reader;
	}
}
