/*
 * Base for every parsed line kind, keeping the whole source line in a read-only field.
 */
namespace Sytato.Utility.WikiParser
{
	public abstract class WikiLine
	{
		readonly StringSegment m_segFullLine;

		protected WikiLine(StringSegment segFullLine)
		{
			m_segFullLine = segFullLine;
		}

		public StringSegment FullLine
		{
			get { return m_segFullLine; }
		}
	}
}
