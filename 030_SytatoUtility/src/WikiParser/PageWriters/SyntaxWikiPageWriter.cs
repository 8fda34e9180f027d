/*
 * Echoes each non-null source line verbatim to the text writer and ignores all other parser
 * callbacks.
 */
namespace Sytato.Utility.WikiParser.PageWriters
{
	public class SyntaxWikiPageWriter : NullWikiPageWriter
	{
		public SyntaxWikiPageWriter(System.IO.TextWriter writer)
		{
			m_writer = writer;
		}
		
		public override void NextLine(string strLine)
		{
			if (strLine != null)
				m_writer.WriteLine(strLine);
		}

		#region Private Members		
		readonly System.IO.TextWriter m_writer;
		#endregion
	}
}
