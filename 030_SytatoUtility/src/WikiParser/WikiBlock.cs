/*
 * Base for parser blocks. Each block keeps its page context and its parent; HandleLine returns the
 * block that takes the next line, and Close ends the block's output.
 */
using Sytato.Utility.WikiParser.Lines;

namespace Sytato.Utility.WikiParser
{
	public abstract class WikiBlock
	{
		private readonly WikiPageParserContext m_contextPage;
		private readonly WikiBlock m_blockParent;

		public WikiPageParserContext Context
		{
			get
			{
				return m_contextPage;
			}
		}

		public WikiBlock Parent
		{
			get
			{
				return m_blockParent;
			}
		}

		protected WikiBlock( WikiPageParserContext context, WikiBlock blockParent )
		{
			m_contextPage = context;
			m_blockParent = blockParent;
		}

		public abstract WikiBlock HandleLine( WikiLine line );
		public abstract void Close();
	}
}
