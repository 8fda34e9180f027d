using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// This class exists only to satisfy server requirement that a syncItem with no content be marked deleted.
	/// </summary>
	[XmlRoot(XmlName, Namespace = XmlNamespace)]
	internal sealed class DeletedExtension : IXmlSerializable
	{
		#region IXmlSerializable Members

		/// <summary>
		/// The element is written empty and has no content to read.
		/// </summary>
		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			reader.Skip();
		}

		public void WriteXml(XmlWriter writer)
		{
		}

		#endregion

		public const string XmlName = "deleted";
		public const string XmlNamespace = "http://services.lorvinix.com/sync/v1/";
	}
}
