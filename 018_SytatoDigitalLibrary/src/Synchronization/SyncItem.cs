/*
 * Holds a sync item's metadata along with content kept either as raw XML bytes or as syndication
 * content. GetReader returns a reader placed on the first content element for either form.
 * ContentLength is computed from that content once, on first use.
 */
using System;
using System.IO;
using System.ServiceModel.Syndication;
using System.Text;
using System.Xml;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Synchronization
{
	public class SyncItem : ISyncItem
	{
		#region Construction

		protected SyncItem()
		{
			m_lazyContentLength =
				new LazyObject<long>(GetContentLength);
		}

		/// <summary>
		/// Passing null bytes makes an item with no content, as is done for deleted items.
		/// </summary>
		public static ISyncItem CreateRequest(byte[] abyContent)
		{
			return new SyncItem
			       	{
			       		m_abyContent = abyContent,
			       	};
		}

		public static ISyncItem CreateRequest(XmlSyndicationContent content)
		{
			return new SyncItem
			       	{
			       		m_syndicationContent = content,
			       	};
		}

		#endregion

		#region ISyncItem Members

		public string Id
		{
			get;
			set;
		}

		public string OwnerId
		{
			get;
			set;
		}

		public string ItemType
		{
			get;
			set;
		}

		public DateTime SyncDate
		{
			get;
			set;
		}

		public string Title
		{
			get;
			set;
		}

		public bool Deleted
		{
			get;
			set;
		}

		public bool HasContent
		{
			get { return m_syndicationContent != null || m_abyContent != null; }
		}

		public long ContentLength
		{
			get { return m_lazyContentLength.Value; }
		}

		public XmlReader GetReader()
		{
			if (!HasContent)
			{
				throw new InvalidOperationException("Specified item has no content.");
			}

			XmlReader reader;

			if (m_syndicationContent != null)
			{
				// ReadStartElement steps past the wrapper element so the reader sits on the inner
				// content, matching the byte path.
				reader = m_syndicationContent.GetReaderAtContent();
				reader.ReadStartElement();
			}
			else
			{
				MemoryStream ms = new MemoryStream(m_abyContent ?? new byte[0]);
				ms.Seek(0, SeekOrigin.Begin);
				reader = XmlReader.Create(ms);
				// MoveToContent skips the XML declaration and whitespace so the reader starts on
				// the root element.
				reader.MoveToContent();
			}

			return reader;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Byte content gives its length directly; syndication content is measured as the UTF-8
		/// byte count of its first element's outer XML, so "&lt;a/&gt;" gives 4.
		/// </summary>
		private long GetContentLength()
		{
			if (!HasContent)
			{
				return 0L;
			}

			if (m_abyContent != null)
			{
				return m_abyContent.Length;
			}

			using (XmlReader reader = GetReader())
			{
				string strContent = reader.ReadOuterXml();
				return Encoding.UTF8.GetByteCount(strContent);
			}
		}

		#endregion

		/// <summary>
		/// Protected so SyncItemResponse can fill it when building a response.
		/// </summary>
		protected XmlSyndicationContent m_syndicationContent;
		private readonly LazyObject<long> m_lazyContentLength;

		private byte[] m_abyContent;

		#region Overrides

		public override string ToString()
		{
			return SyncUtility.SyncItemDetails(ItemType, Id, Title, Deleted);
		}

		#endregion
	}
}
