/*
 * Carries an error message from a sync response as an XML-serializable element. Reading consumes
 * the whole element and takes its text content, and writing emits Message as text inside the
 * element the serializer has opened.
 */
namespace Sytato.DigitalLibrary.Synchronization
{
    using System;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using Sytato.Utility;

    [XmlRoot(ElementName = XmlName, Namespace = XmlNamespace)]
    internal sealed class ErrorExtension : IXmlSerializable
    {
        public const string XmlName = "error";
        public const string XmlNamespace = "http://services.lorvinix.com/sync/v1/";

        public String Message { get; set; }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            Message = reader.ReadElementContentAsString();
        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteString(Message);
        }
    }
}
