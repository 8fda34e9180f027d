namespace Sytato.DigitalLibrary.Synchronization
{
    using System;
    using System.ServiceModel.Syndication;
    using System.Xml;

    using Sytato.Utility;

    /// <summary>
    /// A class that holds the syndication content of an entry.
    /// This class uses the ISyncItem to read content of the entry in a deferred manner.
    /// </summary>
    internal class XmlDeferredSyndicationContent : SyndicationContent
    {
        /// <summary>
        /// Holds <see cref="ISyncItem"/> object.
        /// </summary>
        private readonly ISyncItem m_syncItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlDeferredSyndicationContent"/> class.
        /// </summary>
        /// <param name="syncItem">The unserialized syndication item.</param>
        public XmlDeferredSyndicationContent(ISyncItem syncItem)
        {
            // Both checks run at construction so that WriteContentsTo can assume there is content
            // to read.
            if (syncItem == null)
            {
                throw new ArgumentNullException("syncItem");
            }

            if (!syncItem.HasContent)
            {
                throw new ArgumentException("Specified syncItem has no content.");
            }

            m_syncItem = syncItem;
        }

        #region SyndicationContent Members

        /// <summary>
        /// Clone the SyndicationContent.
        /// </summary>
        /// <returns>A System.ServiceModel.Syndication.SyndicationContent object that represents a copy of the current instance.</returns>
        public override SyndicationContent Clone()
        {
            // The copy shares the same sync item, so both instances read the item's content lazily
            // from the same source.
            return new XmlDeferredSyndicationContent(m_syncItem);
        }

        /// <summary>
        /// Provides a derived class the option of overiding the default xml writing.
        /// </summary>
        /// <param name="writer">User supplied xml writer.</param>
        protected override void WriteContentsTo(XmlWriter writer)
        {
            // A fresh reader is opened for each write, so the content can be written more than
            // once, for example after Clone.
            using (XmlReader reader = m_syncItem.GetReader())
            {
                // Move to the content we want to write (we assume that this is either an element or text - atom:content could be either).
                reader.MoveToContent();

                // Write out the XML, rooted at the current element in the reader.
                writer.WriteNode(reader, false);
            }
        }

        /// <summary>
        /// Always reported as XML content, whatever the sync item actually holds.
        /// </summary>
        public override string Type
        {
            get
            {
                return "text/xml";
            }
        }

        #endregion
    }
}
