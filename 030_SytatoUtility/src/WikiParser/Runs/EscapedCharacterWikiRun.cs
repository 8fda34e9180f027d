namespace Sytato.Utility.WikiParser.Runs
{
	/// <summary>
	/// Writes the escaped character alone; the "~" escape is not output.
	/// </summary>
	class EscapedCharacterWikiRun : WikiRun
	{
		public EscapedCharacterWikiRun(StringSegment segCharacter)
		{
			m_segCharacter = segCharacter;
		}
		
		public override void Write(WikiPageParserContext context)
		{
			context.Output.WriteText(m_segCharacter);
		}
		
		#region Private Members
		readonly StringSegment m_segCharacter;
		#endregion
	}
}
