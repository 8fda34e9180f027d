/*
 * Carries a submitted item's Uri as the text of an XML element, turning the text into a Uri on
 * read and back into a string on write.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Sytato.DigitalLibrary.Synchronization
{
	[XmlRoot(c_strXmlName, Namespace = c_strXmlNamespace)]
	internal class SubmittedIdExtension : IXmlSerializable
	{
		public SubmittedIdExtension()
		{
		}

		public SubmittedIdExtension(Uri id)
		{
			Id = id;
		}

		public Uri Id
		{
			get;
			set;
		}

		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// The text must form an absolute URI, or the Uri constructor throws.
			Id = new Uri(reader.ReadElementContentAsString());
		}

		public void WriteXml(XmlWriter writer)
		{
			// Id must be set before writing, because its string form is the element's whole
			// content.
			writer.WriteString(Id.ToString());
		}

		#endregion

		public const string c_strXmlName = "submittedId";
		public const string c_strXmlNamespace = @"http://services.lorvinix.com/sync/v1/";
	}
}
