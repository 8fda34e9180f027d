/*
 * Orders document ids by a per-document count, with the highest count first. Ties are broken by
 * the supplied id comparer, which is ordinal when null. Counts must be added through
 * AddDocumentCount before sorting, because comparing an id that was never added throws
 * KeyNotFoundException from the dictionary lookup.
 */
using System.Collections.Generic;


namespace Sytato.SearchEngine
{
	internal sealed class DocumentCountComparer : IComparer<string>
	{
		public DocumentCountComparer(IComparer<string> documentIdComparer)
		{
			m_documentIdComparer = (documentIdComparer != null) ? documentIdComparer : System.StringComparer.Ordinal;
			m_documentCount = new Dictionary<string, int>();
		}

		public void AddDocumentCount(string documentId, int count)
		{
			// Dictionary.Add throws ArgumentException if the same id is added twice, so each
			// document gets exactly one count.
			m_documentCount.Add(documentId, count);
		}

		public int Compare(string left, string right)
		{
			// reverse the order so that the documents with the most sections come first
			int n = m_documentCount[right].CompareTo(m_documentCount[left]);
			if (n == 0)
				n = m_documentIdComparer.Compare(left, right);
			return n;
		}

		private readonly IComparer<string> m_documentIdComparer;
		private readonly Dictionary<string, int> m_documentCount;
	}
}
