using System.IO;
using System.Xml;
using Sytato.DigitalLibrary.Syntax;
using Sytato.SearchEngine;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.SyntaxSearch
{
	/// <summary>
	/// A saved syntax search: its query, stored as XML by the <see cref="SyntaxSearchManager"/>.
	/// </summary>
	public sealed class SyntaxSearchDocument : Document
	{
		/// <summary>
		/// The DocumentKind instance for this type of document.
		/// </summary>
		public static readonly DocumentKind DocumentKind = new StandardDocumentKind("SyntaxSearch", dm => new SyntaxSearchManager(dm));

		public static readonly string QueryProperty = "Query";

		public SyntaxSearchDocument(DocumentInfo info)
			: base(info)
		{
		}

		public SyntaxQuery Query
		{
			get
			{
				VerifyNotDisposed();
				return m_query;
			}
		}

		public void SetQuery(SyntaxQuery query)
		{
			VerifyNotDisposed();
			if (SetPropertyField(QueryProperty, query, ref m_query))
				SetModified();
		}

		SyntaxSearchManager SyntaxSearchManager
		{
			get { return (SyntaxSearchManager) Info.DocumentManager.GetDocumentKindManager(DocumentKind); }
		}

		protected override void LoadCore(IWorkState state)
		{
			SyntaxSearchManager.Load(Info.DocumentId, out string title, out string xmlContent);
			if (xmlContent == null)
				return;

			using (XmlReader reader = XmlReader.Create(new StringReader(xmlContent)))
				m_query = SyntaxQuery.Create(reader);
		}

		/// <summary>
		/// A search without a query yet has nothing to store.
		/// </summary>
		protected override void SaveCore()
		{
			if (m_query != null)
				SyntaxSearchManager.Save(Info.DocumentId, m_query.ToXml(), Title);
		}

		protected override void IndexCore(Indexer indexer, IWorkState state)
		{
		}

		SyntaxQuery m_query;
	}
}
