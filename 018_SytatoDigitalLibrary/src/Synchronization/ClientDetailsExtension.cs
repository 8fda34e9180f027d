namespace Sytato.DigitalLibrary.Synchronization
{
    using System;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using Sytato.Utility;

    /// <summary>
    /// Serialized as an Atom extension element; ReadXml and WriteXml carry all three values as
    /// attributes of this element, not as child elements.
    /// </summary>
    [XmlRoot(ElementName = XmlName, Namespace = XmlNamespace)]
    internal sealed class ClientDetailsExtension : IXmlSerializable
    {
        public const string XmlName = "ClientDetails";
        public const string XmlNamespace = "http://services.lorvinix.com/sync/v1/";

        private const string c_strIdElementName = "Id";
        private const string c_strVersionElementName = "Version";
        private const string c_strPlatformTypeElementName = "PlatformType";

        /// <summary>
        /// We need a public parameterless constructor in order to be 
        /// able to deserialize this class as an Atom extension.
        /// </summary>
        public ClientDetailsExtension()
        {
        }

        /// <summary>
        /// Platform type is fixed to "WIN" for every client built through this constructor.
        /// </summary>
        public ClientDetailsExtension(Guid guidClientId, Version version)
        {
            Id = guidClientId;
            Version = version;
            PlatformType = "WIN";
        }

        /// <summary>
        /// Gets or sets the client id.
        /// </summary>
        /// <value>The client id.</value>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the version of the client.
        /// </summary>
        /// <value>The client version.</value>
        public Version Version { get; set; }

        /// <summary>
        /// Gets or sets the client's platform name.
        /// </summary>
        /// <value>The client's platform name.</value>
        public string PlatformType { get; set; }

        /// <summary>
        /// No schema is supplied; the XML shape is defined only by ReadXml and WriteXml.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// An Id or Version that is missing or fails to parse leaves the current value untouched,
        /// so a default-constructed instance keeps Guid.Empty and a null Version.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            string strId = reader.GetAttribute(c_strIdElementName);
            Guid id;
            if (GuidUtility.TryParse(strId, out id))
            {
                Id = id;
            }

            string strVersion = reader.GetAttribute(c_strVersionElementName);
            Version version;
            if (VersionUtility.TryParse(strVersion, out version))
            {
                Version = version;
            }

            PlatformType = reader.GetAttribute(c_strPlatformTypeElementName);
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XmlWriterUtility.WriteAttribute(writer, c_strIdElementName, Id.ToString());
            // ToString(4) throws if Version has fewer than four components, and a null Version
            // throws here too.
            XmlWriterUtility.WriteAttribute(writer, c_strVersionElementName, Version.ToString(4));
            XmlWriterUtility.WriteAttribute(writer, c_strPlatformTypeElementName, PlatformType);
        }

        /// <summary>
        /// Used for logging or headers; it carries a fixed application name, version and platform
        /// but not the client id.
        /// </summary>
        public override string ToString()
        {
            var parameters = new ParametersDictionary(
                "Application", "Study Library 4",
                c_strVersionElementName, Version.ToString(4),
                c_strPlatformTypeElementName, PlatformType);
            return parameters.ToString();
        }
    }
}
