using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	/// <summary>
	/// An XPS document opened from a stream: its package is registered under a URI of its own while it is loaded.
	/// </summary>
	internal sealed class XpsViewModel
	{
		/// <summary>
		/// Opens the document from the stream the function returns, as a work sequence whose result is the view.
		/// </summary>
		public static IEnumerable<AsyncAction> Create(AsyncWorkGroup workGroup, string strUri, Func<Stream> fnOpenStream)
		{
			var uri = new Uri(strUri);
			Stream stream = fnOpenStream();
			var package = Package.Open(stream, FileMode.Open, FileAccess.Read);
			PackageStore.AddPackage(uri, package);
			var view = new XpsViewModel(uri, stream, package, new XpsDocument(package, CompressionOption.NotCompressed, strUri));
			yield return AsyncActions.Return(view);
		}

		public XpsDocument XpsDocument => m_document;

		public DocumentPaginator DocumentPaginator => m_document?.GetFixedDocumentSequence()?.DocumentPaginator;

		/// <summary>
		/// Closes the document and its package and releases the stream.
		/// </summary>
		public void UnloadMedia()
		{
			if (m_document == null)
				return;
			m_document.Close();
			m_document = null;
			PackageStore.RemovePackage(m_uri);
			m_package.Close();
			m_stream.Dispose();
		}

		private XpsViewModel(Uri uri, Stream stream, Package package, XpsDocument document)
		{
			m_uri = uri;
			m_stream = stream;
			m_package = package;
			m_document = document;
		}

		readonly Uri m_uri;
		readonly Stream m_stream;
		readonly Package m_package;
		XpsDocument m_document;
	}
}
