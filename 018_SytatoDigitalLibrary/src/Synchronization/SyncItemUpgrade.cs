using System.Xml;

namespace Sytato.DigitalLibrary.Synchronization
{
    /// <summary>
    /// Represents the version and content of the content of a <see cref="ISyncItem"/>.
    /// </summary>
    public sealed class SyncItemUpgrade
    {
        #region Private member data
        private readonly int m_nVersion;
        private readonly XmlReader m_xmlReader;
        #endregion

		#region Public methods

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncItemUpgrade"/> class.
		/// </summary>
		/// <param name="version">The version.</param>
		/// <param name="xmlReader">The XML reader.</param>
		public SyncItemUpgrade(int version, XmlReader xmlReader)
        {
            // Version describes the content the reader yields. TryUpgrade compares it with the
            // target to decide whether another step is needed.
            m_nVersion = version;
            m_xmlReader = xmlReader;
        }

		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <value>The version.</value>
        public int Version
        {
            get { return m_nVersion; }
        }

		/// <summary>
		/// Gets the XML reader.
		/// </summary>
		/// <value>The XML reader.</value>
        public XmlReader XmlReader
        {
            get { return m_xmlReader; }
        }

		#endregion
    }
}
