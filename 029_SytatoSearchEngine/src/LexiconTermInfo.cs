/*
 * Holds fixed data for one lexicon term: its id, a default section count, and where its postings
 * sit in a file (offset and byte size), plus optional sub-terms. The constructor sets every value,
 * and the getters only return them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.SearchEngine
{
	internal sealed class LexiconTermInfo
	{
		private readonly int m_termId;
		private readonly int m_defaultDocumentSectionCount;
		private readonly long m_fileOffset;
		private readonly int m_postingsBytes;
		private readonly ReadOnlyCollection<TextTerm> m_subTerms;
		#region Construction

		public LexiconTermInfo(
			int termId,
			int defaultDocumentSectionCount,
			long fileOffset,
			int postingsBytes,
			IEnumerable<TextTerm> subTerms)
		{
			this.m_termId = termId;
			// Copies the sequence into a new list, so later changes to the caller's source do not
			// show here. A null argument leaves SubTerms null rather than empty.
			this.m_subTerms = subTerms != null ? subTerms.ToList().AsReadOnly() : null;
			this.m_defaultDocumentSectionCount = defaultDocumentSectionCount;
			this.m_postingsBytes = postingsBytes;
			this.m_fileOffset = fileOffset;
		}

		#endregion

		public int TermId
		{
			get { return this.m_termId; }
		}

		public int PostingsBytes
		{
			get { return this.m_postingsBytes; }
		}

		public long FileOffset
		{
			get { return this.m_fileOffset; }
		}

		public int DefaultDocumentSectionCount
		{
			get { return this.m_defaultDocumentSectionCount; }
		}

		public ReadOnlyCollection<TextTerm> SubTerms
		{
			get { return this.m_subTerms; }
		}
	}
}
