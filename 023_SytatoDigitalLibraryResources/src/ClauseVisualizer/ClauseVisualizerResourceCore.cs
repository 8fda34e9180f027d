using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
	/// <summary>
	/// The core of a clause-visualizer book, over an encrypted volume (.lbsclv) or a file-system volume (.lbxclv), both
	/// opened under the licence manager. The book's "index.xml" lists its articles in order
	/// (index/articles/article, with the "file" of the article's graph XML and the "ref" of the reference it shows) and
	/// its options (option elements with a name); an article's graph XML and "style.xml" are stored gzip-compressed.
	/// The milestone indexes are the text-segment index file the discoverer keeps in the driver's cache folder.
	/// </summary>
	internal sealed class ClauseVisualizerResourceCore : EncryptedVolumeResourceCore
	{
		private const string c_strEncryptedVolumeExtension = ".lbsclv";
		private const string c_strEfsExtension = ".lbxclv";
		private const string c_strMetadataPath = "this.metadata.xml";
		private const string c_strIndexPath = "index.xml";

		/// <summary>
		/// Opens the book at the path (null when it does not open, or another id or version is there) with the
		/// milestone index file of the driver's cache folder, where there is one.
		/// </summary>
		internal static ResourceCore Create(ClauseVisualizerResourceDriver driver, LicenseManager licenseManager, string strPath,
			string strResourceId, string strResourceVersion, IWorkState state)
		{
			ClauseVisualizerResourceCore core = null;
			if (strPath.EndsWith(c_strEncryptedVolumeExtension, StringComparison.OrdinalIgnoreCase))
			{
				EncryptedVolume volume = OpenVolume(driver, licenseManager, strPath, strResourceId, strResourceVersion);
				if (volume != null)
					core = new ClauseVisualizerResourceCore(volume);
			}
			else if (strPath.EndsWith(c_strEfsExtension, StringComparison.OrdinalIgnoreCase))
			{
				EfsVolume efs = EfsVolume.TryOpen(licenseManager, strPath);
				using (var scope = Scope.Create(efs))
				{
					Stream stream;
					if (efs != null && efs.TryOpenStream(c_strMetadataPath, out stream))
					{
						string strId, strVersion;
						using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = true }))
							Ldls3XmlMetadataResource.GetResourceIdAndVersion(reader, out strId, out strVersion);

						if ((strResourceId == null || strResourceId == strId) && (strResourceVersion == null || strResourceVersion == strVersion))
						{
							scope.Cancel();
							core = new ClauseVisualizerResourceCore(efs, strId, strVersion);
						}
					}
				}
			}

			if (core != null)
			{
				string strIndexFile = Path.Combine(driver.CacheFolder.FullName, StandardResourceDriverUtility.CreateMilestoneIndexFileName(core.ResourceId, core.Version));
				core.m_indexManager = TextSegmentIndexManager.TryOpen(strIndexFile, driver.ExportedMetadataVersion);
			}
			return core;
		}

		internal ClauseVisualizerResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			m_encryptedVolume = volume;
		}

		private ClauseVisualizerResourceCore(EfsVolume efs, string strResourceId, string strVersion)
		{
			m_efsVolume = efs;
			m_strEfsResourceId = strResourceId;
			m_strEfsVersion = strVersion;
		}

		protected override Resource CreateShim()
		{
			return new ClauseVisualizerResource(this);
		}

		internal EncryptedVolume EncryptedVolume
		{
			get { return m_encryptedVolume; }
		}

		internal EfsVolume EfsVolume
		{
			get { return m_efsVolume; }
		}

		internal new string ResourceId
		{
			get { return m_efsVolume != null ? m_strEfsResourceId : base.ResourceId; }
		}

		internal string Version
		{
			get { return m_efsVolume != null ? m_strEfsVersion : base.ResourceVersion; }
		}

		/// <summary>
		/// The milestone indexes of the book, or null when the discoverer has not built them.
		/// </summary>
		internal TextSegmentIndexManager IndexManager
		{
			get { return m_indexManager; }
		}

		internal int ArticleCount
		{
			get { return GetArticles().Length; }
		}

		/// <summary>
		/// A stream of the book's file, or null if it has none.
		/// </summary>
		internal new Stream GetBaggageStream(string strPath)
		{
			if (m_efsVolume == null)
				return base.GetBaggageStream(strPath);

			Stream stream;
			return m_efsVolume.TryOpenStream(strPath, out stream) ? stream : null;
		}

		/// <summary>
		/// The decompressed stream of a gzip-compressed file of the book, or null if it has none.
		/// </summary>
		internal Stream GetCompressedBaggageStream(string strPath)
		{
			Stream stream = GetBaggageStream(strPath);
			return stream == null ? null : new GZipStream(stream, CompressionMode.Decompress);
		}

		internal new XmlReader GetResourceDocumentXml()
		{
			if (m_efsVolume == null)
				return base.GetResourceDocumentXml();

			Stream stream = GetBaggageStream(c_strMetadataPath);
			if (stream == null)
				throw new ResourceFailureException(ResourceId, "", "Failure opening 'this.metadata.xml'.");
			return XmlReader.Create(stream, new XmlReaderSettings { CloseInput = true, IgnoreWhitespace = true });
		}

		internal XmlReader GetIndexXml()
		{
			Stream stream = GetBaggageStream(c_strIndexPath);
			if (stream == null)
				throw new ResourceFailureException(ResourceId, "", "Failure opening 'index.xml'.");
			return XmlReader.Create(stream, new XmlReaderSettings { CloseInput = true, IgnoreWhitespace = true });
		}

		/// <summary>
		/// The graph XML of the article (its index within the book).
		/// </summary>
		internal XmlReader GetXmlForArticle(int nArticle)
		{
			string strFile = (string) GetArticles()[nArticle].Attribute("file");
			Stream stream = GetCompressedBaggageStream(strFile);
			if (stream == null)
				throw new ResourceFailureException(ResourceId, "", StringUtility.FormatInvariant("Failure opening '{0}'.", strFile));
			return XmlReader.Create(stream, new XmlReaderSettings { CloseInput = true, IgnoreWhitespace = true });
		}

		/// <summary>
		/// The reference the article shows, or null if it names none.
		/// </summary>
		internal DataTypeReference GetReferenceForArticle(int nArticle)
		{
			string strReference = (string) GetArticles()[nArticle].Attribute("ref");
			return string.IsNullOrEmpty(strReference) ? null : DataTypeManager.Instance.LoadReference(strReference);
		}

		/// <summary>
		/// The offset of a position: the article in the high 16 bits, the line in the low 16.
		/// </summary>
		internal static int EncodeIndexedOffset(int nArticle, int nLine)
		{
			return (nArticle << 16) | (nLine & 0xFFFF);
		}

		internal static void DecodeIndexedOffset(int nOffset, out int nArticle, out int nLine)
		{
			nArticle = nOffset >> 16;
			nLine = nOffset & 0xFFFF;
		}

		protected override void Dispose(bool bDisposing)
		{
			try
			{
				if (bDisposing)
				{
					DisposableUtility.Dispose(ref m_indexManager);
					DisposableUtility.Dispose(ref m_efsVolume);
				}
			}
			finally
			{
				base.Dispose(bDisposing);
			}
		}

		private XElement[] GetArticles()
		{
			if (m_articles == null)
			{
				using (XmlReader reader = GetIndexXml())
					m_articles = XDocument.Load(reader).Descendants("articles").Elements("article").ToArray();
			}
			return m_articles;
		}

		private readonly EncryptedVolume m_encryptedVolume;
		private EfsVolume m_efsVolume;
		private readonly string m_strEfsResourceId;
		private readonly string m_strEfsVersion;
		private TextSegmentIndexManager m_indexManager;
		private XElement[] m_articles;
	}
}
