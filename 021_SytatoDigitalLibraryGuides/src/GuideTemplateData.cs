using System;
using System.Xml.Linq;

namespace Sytato.DigitalLibrary.Guides
{
	/// <summary>
	/// Holds a template's name and its raw XML text. The XML is kept as a string and is parsed only
	/// on demand.
	/// </summary>
	public class GuideTemplateData
	{
		private readonly string m_name;
		private readonly bool m_isSystem;
		private readonly string m_xml;

		public GuideTemplateData(string name, bool isSystem, string xml)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			m_name = name;
			m_isSystem = isSystem;
			m_xml = xml;
		}

		public string Name
		{
			get { return m_name; }
		}

		public bool IsSystem
		{
			get { return m_isSystem; }
		}

		/// <summary>
		/// Parses the whole XML on every call. It returns null when the root element has no title
		/// attribute and throws if the XML is null or malformed.
		/// </summary>
		public string GetTitle()
		{
			XElement element = XElement.Parse(m_xml);
			return (string)element.Attribute("title");
		}

		public string Xml
		{
			get { return m_xml; }
		}

		/// <summary>The same template in the form 018's guide store (GuideTransactions.GuideManager) keeps (null for null).</summary>
		public static implicit operator Sytato.DigitalLibrary.GuideTransactions.GuideTemplateData(GuideTemplateData data)
		{
			return data == null ? null : new Sytato.DigitalLibrary.GuideTransactions.GuideTemplateData(data.Name, data.IsSystem, data.Xml);
		}

		/// <summary>A template read from 018's guide store in this form (null for null).</summary>
		public static explicit operator GuideTemplateData(Sytato.DigitalLibrary.GuideTransactions.GuideTemplateData data)
		{
			return data == null ? null : new GuideTemplateData(data.Name, data.IsSystem, data.Xml);
		}
	}
}
