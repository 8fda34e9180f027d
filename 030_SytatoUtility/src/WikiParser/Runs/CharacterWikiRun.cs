/*
 * Writes one fixed character as text; the checkbox run uses it for its replacement symbol.
 */
namespace Sytato.Utility.WikiParser.Runs
{
	class CharacterWikiRun : WikiRun
	{
		public CharacterWikiRun(char ch)
		{
			m_ch = ch;
		}
		
		public override void Write(WikiPageParserContext context)
		{
			context.Output.WriteText(m_ch.ToString());
		}
		
		#region Private Members
		readonly char m_ch;
		#endregion
	}
}
