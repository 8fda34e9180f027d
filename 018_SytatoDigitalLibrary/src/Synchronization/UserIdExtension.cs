using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Extensions to the AtomPub feed that adds restricted user access.
	/// </summary>
	[XmlRoot("userId", Namespace = XmlNamespace)]
	internal sealed class UserIdExtension : IXmlSerializable
	{
	#region Constants

		/// <summary>
		/// The XML name of this extension.
		/// </summary>
		public const string XmlName = "userId";
		/// <summary>
		/// The XML namespace of this extension.
		/// </summary>
		public const string XmlNamespace = "http://services.lorvinix.com/sync/v1/";

	#endregion

	#region Construction

		/// <summary>
		/// Construct a <see cref="UserIdExtension"/> that represents the
		/// given Lorvinix user ID.
		/// </summary>
		/// <param name="strLorvinixUserId">Lorvinix user ID this extension represents.</param>
		public UserIdExtension(string strLorvinixUserId)
		{ LorvinixUserId = strLorvinixUserId; }

		// needed for serialization
		public UserIdExtension()
		{ }

	#endregion

	#region Public Properties

		/// <summary>
		/// Lorvinix user ID this extension represents.
		/// </summary>
		public string LorvinixUserId
		{
			get;
			set;
		}

	#endregion

	#region IXmlSerializable Members

		/// <summary>
		/// Returns no schema; the XmlRoot attribute supplies the element name and namespace, so
		/// this type only reads and writes the element's text content.
		/// </summary>
		public System.Xml.Schema.XmlSchema GetSchema()
		{ return null; }
		/// <summary>
		/// Reads the whole text of the current element and moves past its end tag, as
		/// IXmlSerializable requires of ReadXml.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{ LorvinixUserId = reader.ReadElementContentAsString(); }
		/// <summary>
		/// Writes only the text; the enclosing userId element is written by the serializer from the
		/// XmlRoot attribute.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{ writer.WriteString(LorvinixUserId); }

	#endregion
	}
}
