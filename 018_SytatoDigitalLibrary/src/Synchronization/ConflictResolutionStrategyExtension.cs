/*
 * Writes a conflict resolution strategy as the text of an XML element and reads it back into the
 * enum. The element name and namespace come from the XmlRoot attribute; only the enum member's
 * name is written inside it.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Sytato.DigitalLibrary.Synchronization
{
	[XmlRoot(XmlName, Namespace = XmlNamespace)]
	internal class ConflictResolutionStrategyExtension : IXmlSerializable
	{
		public ConflictResolutionStrategyExtension()
		{
		}

		public ConflictResolutionStrategyExtension(ConflictResolutionStrategy strategy)
		{
			Strategy = strategy;
		}

		public ConflictResolutionStrategy Strategy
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
			// Parsing ignores case, so any casing of a member name is accepted; text that names no
			// member makes Enum.Parse throw.
			Strategy = (ConflictResolutionStrategy) Enum.Parse( typeof( ConflictResolutionStrategy ), reader.ReadElementContentAsString(), true );
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteString(Strategy.ToString());
		}

		#endregion

		public const string XmlName = "conflictResolutionStrategy";
		public const string XmlNamespace = "http://services.lorvinix.com/sync/v1/";
	}
}
